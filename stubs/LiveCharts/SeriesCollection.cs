// Stand-in for LiveCharts 0.9 (not served by NuGet): SeriesCollection and StackMode.
using System.Collections.ObjectModel;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    /// <summary>
    /// グラフに描く系列の一覧。Configuration (Mappers で作ったもの) は値から点を読む方法。
    /// </summary>
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
        public SeriesCollection()
        {
        }

        public SeriesCollection(object configuration)
        {
            Configuration = configuration;
        }

        /// <summary>値を点に変換する Mapper (無ければ Charting.For の登録か既定の型)</summary>
        public object Configuration { get; set; }
    }

    /// <summary>
    /// 積み上げ方。Values: 値をそのまま積む
    /// </summary>
    public enum StackMode
    {
        Values,
    }
}
