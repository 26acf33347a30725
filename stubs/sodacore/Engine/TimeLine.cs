// Stand-in for the native SodaCore engine: time-line forecasting objects. The analysis context reads a data file
// with a time column (or uses the row order) and a target; the series column info holds the series to forecast,
// their time-stamp statistics and values, and writes the time-ordered training (first 8 parts) and evaluation (last
// 2 parts) data; the forecasting-data preprocessor prepares a file to forecast from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace sodacore.Engine
{
    public class TimeLineContext
    {
        public Table Table { get; private set; }

        /// <summary>時刻の列 (空なら行の順)。</summary>
        public string TimeColumn { get; private set; }

        public string Target { get; private set; }

        /// <summary>SodaCoreWrapper.TimeUnitType の値 (0 は行の順)。</summary>
        public int TimeUnitId { get; private set; }

        public void Initialize(string path, string timeColumn, string target, int timeUnit, long rowLimit)
        {
            Table = Table.Read(path, rowLimit > 0 ? (int)rowLimit : -1);
            TimeColumn = timeColumn ?? string.Empty;
            Target = target ?? string.Empty;
            if (!string.IsNullOrEmpty(TimeColumn) && Table.IndexOf(TimeColumn) < 0)
            {
                var msg = "The time column is not in the data file: " + TimeColumn;
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", TimeColumn));
            }
            if (string.IsNullOrEmpty(TimeColumn))
            {
                TimeUnitId = 0;
                return;
            }
            var spec = new FeatureSpec { Type = (int)ColumnType.DateTime };
            int ci = Table.IndexOf(TimeColumn);
            var times = Table.Rows.Select(r => spec.Raw(r[ci])).Where(t => !double.IsNaN(t)).ToList();
            if (times.Count == 0)
            {
                var msg = "The time column has no dates: " + TimeColumn;
                throw new EngineException(ResultCodes.E_TYPE_MISMATCH, msg, new ErrorInfo(ResultCodes.E_TYPE_MISMATCH, msg).With("ColumnName", TimeColumn));
            }
            int unit;
            long interval;
            ColumnAnalyzer.TimeUnitOf(times, out unit, out interval);
            TimeUnitId = timeUnit > 0 ? timeUnit : unit;
        }

        /// <summary>時系列用の列リスト: 時刻の列は用途 3, 目的変数は用途 1。</summary>
        public ColumnList ColumnListForTimeLine(ColumnList org)
        {
            var cols = org.Columns.Select(c => c.Clone()).ToList();
            foreach (var c in cols)
            {
                if (c.Name == TimeColumn && !string.IsNullOrEmpty(TimeColumn))
                {
                    c.Usage = 3;
                }
                else if (c.Name == Target)
                {
                    c.Usage = 1;
                }
            }
            return new ColumnList(cols, org.SourcePath);
        }

        /// <summary>
        /// 予測系列にできる列: 時刻と目的変数以外で、値の種類が 20 以下の列 (TimelineModelEditSettingModel.GetPredSeriesCollection と同じ)。
        /// 行が limit 個を超える列は除く。
        /// </summary>
        public ColumnList SelectableSeries(ColumnList list, long limit)
        {
            return new ColumnList(list.Columns.Where(c => c.Name != TimeColumn && c.Name != Target
                && c.Stats != null && c.Stats.UniqueNum <= 20
                && (limit <= 0 || c.Stats.TotalNum <= limit)), list.SourcePath);
        }

        /// <summary>予測のデータに要る列 (用途 2〜4)。</summary>
        public ColumnList RequiredColumns(ColumnList list) =>
            new ColumnList(list.Columns.Where(c => c.Usage >= 2 && c.Usage <= 4), list.SourcePath);

        public SeriesColumnInfo CreateSeriesColumnInfo(ColumnList list, string seriesName)
        {
            var names = new List<string>();
            if (!string.IsNullOrEmpty(Target))
            {
                names.Add(Target);
            }
            if (!string.IsNullOrEmpty(seriesName) && !names.Contains(seriesName))
            {
                names.Add(seriesName);
            }
            return new SeriesColumnInfo(this, list, names);
        }
    }

    /// <summary>予測する系列とその値。</summary>
    public class SeriesColumnInfo
    {
        public SeriesColumnInfo(TimeLineContext context, ColumnList columns, List<string> seriesNames)
        {
            Context = context;
            Columns = columns;
            SeriesNames = seriesNames;
        }

        public TimeLineContext Context { get; }

        public ColumnList Columns { get; }

        public List<string> SeriesNames { get; }

        public Dictionary<string, SeriesItem> Items { get; } = new Dictionary<string, SeriesItem>();

        public void PrepareStatistics()
        {
            Items.Clear();
            foreach (var name in SeriesNames)
            {
                var s = TimeSeries.Read(Context.Table, Context.TimeColumn, name);
                Items[name] = new SeriesItem(s, new TimeStampStats(s.Times));
            }
        }

        public SeriesItem Get(string name)
        {
            if (Items.Count == 0)
            {
                PrepareStatistics();
            }
            SeriesItem item;
            if (name == null || !Items.TryGetValue(name, out item))
            {
                var msg = "No such series: " + name;
                throw new EngineException(ResultCodes.E_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_NOT_FOUND, msg).With("ColumnName", name ?? string.Empty));
            }
            return item;
        }

        /// <summary>時刻順に並べた行の、前 8 割 (学習) または後ろ 2 割 (評価) を書く。</summary>
        public void Export(string path, FileFormat format, bool training)
        {
            var t = Context.Table;
            int ci = string.IsNullOrEmpty(Context.TimeColumn) ? -1 : t.IndexOf(Context.TimeColumn);
            var spec = new FeatureSpec { Type = (int)ColumnType.DateTime };
            var order = Enumerable.Range(0, t.RowCount).OrderBy(i => ci < 0 ? i : spec.Raw(t.Rows[i][ci])).ThenBy(i => i).ToList();
            int n = order.Count;
            int nTrain = n < 2 ? n : Math.Min(n - 1, Math.Max(1, (int)Math.Round(n * Project.TrainRatio)));
            var cols = Columns.Columns.Select(c => t.IndexOf(c.Name)).Where(i => i >= 0).ToList();
            foreach (var name in SeriesNames.Concat(ci >= 0 ? new[] { Context.TimeColumn } : new string[0]))
            {
                int i = t.IndexOf(name);
                if (i >= 0 && !cols.Contains(i))
                {
                    cols.Add(i);
                }
            }
            var outTable = new Table(cols.Select(i => t.ColumnNames[i]));
            foreach (var r in (training ? order.Take(nTrain) : order.Skip(nTrain)))
            {
                outTable.Rows.Add(cols.Select(i => t.Rows[r][i]).ToArray());
            }
            outTable.Write(path, format == FileFormat.Unknown ? FileFormat.Csv : format);
        }
    }

    /// <summary>系列 1 つ: 値と時刻の統計。</summary>
    public class SeriesItem
    {
        public SeriesItem(TimeSeries series, TimeStampStats stats)
        {
            Series = series;
            Stats = stats;
        }

        public TimeSeries Series { get; }

        public TimeStampStats Stats { get; }
    }

    /// <summary>系列の値を順に返す (時点番号, 時刻, 値)。</summary>
    public class SeriesIterator
    {
        private readonly TimeSeries series;
        private int next;

        public SeriesIterator(TimeSeries series)
        {
            this.series = series;
        }

        public long TotalCount => series.Values.Count;

        /// <summary>今の値を返して進む。まだ値が残っていれば true。</summary>
        public bool GetAndNext(out long timeUnitIndex, out double unixTime, out double value)
        {
            if (next >= series.Values.Count)
            {
                timeUnitIndex = 0;
                unixTime = 0;
                value = 0;
                return false;
            }
            unixTime = series.Times[next];
            value = series.Values[next];
            timeUnitIndex = series.Interval > 0 ? (long)Math.Round((unixTime - series.Times[0]) / series.Interval) : next;
            next++;
            return next < series.Values.Count;
        }
    }

    /// <summary>時系列の予測に使うデータを作る。</summary>
    public static class ForecastDataPreprocessor
    {
        public static bool CanGenerate(LearningModel model) =>
            model != null && model.Kind == ModelKind.TimeRegression && model.LastValues.Count >= model.Lags && model.Lags > 0;

        /// <summary>系列全体の最後の値 (ラグに要る分) を予測用のファイルに書く。</summary>
        public static void Generate(LearningModel model, string outPath)
        {
            if (!CanGenerate(model))
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "The model is not a time-series model with its last values.");
            }
            var t = new Table(string.IsNullOrEmpty(model.TimeColumn) ? new[] { model.TargetName } : new[] { model.TimeColumn, model.TargetName });
            for (int i = 0; i < model.LastValues.Count; i++)
            {
                var v = model.LastValues[i].ToString("R", CultureInfo.InvariantCulture);
                t.Rows.Add(string.IsNullOrEmpty(model.TimeColumn) ? new[] { v } : new[] { TimeSeries.TimeText(model.TimeColumn, model.LastTimes[i]), v });
            }
            t.Write(outPath, Evaluator.OutputFormat(outPath, FileFormat.Unknown));
        }

        /// <summary>入力ファイルの時刻と目的変数の列を、時刻順に書き直す。</summary>
        public static void Preprocess(LearningModel model, string inPath, string outPath)
        {
            if (model == null || model.Kind != ModelKind.TimeRegression)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "The model is not a time-series model.");
            }
            var s = TimeSeries.Read(Table.Read(inPath), model.TimeColumn, model.TargetName);
            if (s.Values.Count == 0)
            {
                var msg = "The data file has no values of the target: " + model.TargetName;
                throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", model.TargetName));
            }
            var t = new Table(string.IsNullOrEmpty(model.TimeColumn) ? new[] { model.TargetName } : new[] { model.TimeColumn, model.TargetName });
            for (int i = 0; i < s.Values.Count; i++)
            {
                var v = s.Values[i].ToString("R", CultureInfo.InvariantCulture);
                t.Rows.Add(string.IsNullOrEmpty(model.TimeColumn) ? new[] { v } : new[] { TimeSeries.TimeText(model.TimeColumn, s.Times[i]), v });
            }
            t.Write(outPath, Evaluator.OutputFormat(outPath, FileFormat.Unknown));
        }
    }
}
