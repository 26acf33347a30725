// Stand-in for the native SodaCore engine: the time-series facts of training statistics (series whose time stamps have gaps).
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace sodacore.Engine
{
    /// <summary>時系列の学習データの系列情報と、欠けた時刻のある系列 (外れ値処理で欠損行を入れる系列)。</summary>
    public class TimeLineForecastInfo
    {
        /// <summary>学習データのパスごとの、統計計算に渡された系列情報。</summary>
        private static readonly ConcurrentDictionary<string, SeriesColumnInfo> registered = new ConcurrentDictionary<string, SeriesColumnInfo>();

        public static void Register(string dataSetPath, SeriesColumnInfo info)
        {
            if (!string.IsNullOrEmpty(dataSetPath) && info != null)
            {
                registered[dataSetPath] = info;
            }
        }

        public static TimeLineForecastInfo Of(DataSetStats stats) => new TimeLineForecastInfo(SeriesOf(stats));

        /// <summary>統計計算に渡された系列情報 (なければ null)。</summary>
        public static SeriesColumnInfo SeriesOf(DataSetStats stats)
        {
            SeriesColumnInfo info;
            var path = stats?.DataSet?.Path;
            return path != null && registered.TryGetValue(path, out info) ? info : null;
        }

        public TimeLineForecastInfo(SeriesColumnInfo info)
        {
            if (info == null)
            {
                return;
            }
            foreach (var name in info.SeriesNames)
            {
                var times = info.Get(name).Series.Times.Distinct().OrderBy(t => t).ToList();
                if (HasGap(times))
                {
                    InvalidSeriesNames.Add(name);
                }
            }
        }

        public List<string> InvalidSeriesNames { get; } = new List<string>();

        /// <summary>時刻の間隔に、中央値の 1.5 倍を超えるものがあれば欠けがある。</summary>
        private static bool HasGap(List<double> times)
        {
            if (times.Count < 3)
            {
                return false;
            }
            var diffs = times.Zip(times.Skip(1), (a, b) => b - a).OrderBy(d => d).ToList();
            double median = diffs[diffs.Count / 2];
            return diffs.Any(d => d > median * 1.5);
        }
    }
}
