// Stand-in for the native SodaCore engine: learning. Plain models fitted on the training split:
// logistic regression (two classes), one-vs-rest logistic regression (several classes), least squares (regression)
// and least squares on lag features (time series). A model is saved as a small JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;

namespace sodacore.Engine
{
    /// <summary>モデルの種類 (SodaCoreWrapper.LearnModelType とは別の、エンジン内の値)。</summary>
    public enum ModelKind
    {
        Classify = 1,
        MultiClassify = 2,
        Regression = 3,
        TimeRegression = 4
    }

    /// <summary>説明変数 1 つの数値への変換の仕方。</summary>
    [DataContract]
    public class FeatureSpec
    {
        [DataMember] public string Name { get; set; }

        /// <summary>ColumnType の値。</summary>
        [DataMember] public int Type { get; set; }

        [DataMember] public double Mean { get; set; }

        [DataMember] public double Scale { get; set; } = 1;

        /// <summary>カテゴリ列のとき、one-hot にする値 (学習データの上位)。</summary>
        [DataMember] public List<string> Categories { get; set; } = new List<string>();

        public bool IsCategory => Type == (int)ColumnType.String || Type == (int)ColumnType.Text;

        public int Width => IsCategory ? Categories.Count : 1;

        /// <summary>値を数にする (数値と日時は標準化、欠損は 0)。</summary>
        public void Encode(string v, double[] x, int offset)
        {
            if (IsCategory)
            {
                var s = (v ?? string.Empty).Trim();
                for (int i = 0; i < Categories.Count; i++)
                {
                    x[offset + i] = Categories[i] == s ? 1.0 : 0.0;
                }
                return;
            }
            double d = Raw(v);
            x[offset] = double.IsNaN(d) ? 0.0 : (d - Mean) / Scale;
        }

        /// <summary>数値・日時の列の生の値 (欠損は NaN)。</summary>
        public double Raw(string v)
        {
            if (ColumnAnalyzer.IsMissing(v))
            {
                return double.NaN;
            }
            if (Type == (int)ColumnType.Date || Type == (int)ColumnType.DateTime)
            {
                DateTime dt;
                string f;
                bool t;
                return ColumnAnalyzer.TryDate(v, out dt, out f, out t) ? ColumnAnalyzer.ToUnixTime(dt) : double.NaN;
            }
            double d;
            return ColumnAnalyzer.TryNumber(v, out d) ? d : double.NaN;
        }

        /// <summary>学習データの値から変換の仕方を決める。</summary>
        public static FeatureSpec Fit(string name, ColumnType type, List<string> values)
        {
            var f = new FeatureSpec { Name = name, Type = (int)type };
            if (f.IsCategory)
            {
                f.Categories = values.Where(v => !ColumnAnalyzer.IsMissing(v)).Select(v => v.Trim())
                    .GroupBy(v => v).OrderByDescending(g => g.Count()).ThenBy(g => g.Key, StringComparer.Ordinal)
                    .Take(30).Select(g => g.Key).ToList();
                return f;
            }
            var d = values.Select(f.Raw).Where(x => !double.IsNaN(x)).ToList();
            f.Mean = d.Count > 0 ? d.Average() : 0;
            double sd = d.Count > 1 ? Math.Sqrt(d.Sum(x => (x - f.Mean) * (x - f.Mean)) / (d.Count - 1)) : 0;
            f.Scale = sd > 0 ? sd : 1;
            return f;
        }
    }

    /// <summary>学習済みモデル。重みは切片が先頭。</summary>
    [DataContract]
    public partial class LearningModel
    {
        [DataMember] public ModelKind Kind { get; set; }

        [DataMember] public string TargetName { get; set; }

        /// <summary>2 値分類で陽性とする値。</summary>
        [DataMember] public string TargetValue { get; set; } = string.Empty;

        /// <summary>分類のクラス (2 値分類では陽性が先頭)。</summary>
        [DataMember] public List<string> Classes { get; set; } = new List<string>();

        /// <summary>学習データのクラスごとの件数 (Classes の順)。</summary>
        [DataMember] public List<long> ClassCounts { get; set; } = new List<long>();

        [DataMember] public List<FeatureSpec> Features { get; set; } = new List<FeatureSpec>();

        /// <summary>出力ごとの重み (2 値分類・回帰は 1 つ, 多値分類はクラスごと, 時系列は予測時点ごと)。</summary>
        [DataMember] public List<double[]> Weights { get; set; } = new List<double[]>();

        [DataMember] public double TargetMean { get; set; }

        [DataMember] public double TargetScale { get; set; } = 1;

        [DataMember] public int TrainRowCount { get; set; }

        [DataMember] public int KFold { get; set; } = 1;

        [DataMember] public bool DoCV { get; set; }

        [DataMember] public string TimeZoneId { get; set; } = string.Empty;

        [DataMember] public string TrainDataPath { get; set; }

        /// <summary>保存した (読み込んだ) ファイル。モデルのフォルダが学習データの写しを持つ。</summary>
        public string FilePath { get; private set; }

        // 時系列
        [DataMember] public string TimeColumn { get; set; }

        [DataMember] public int Lags { get; set; }

        [DataMember] public int HorizonFrom { get; set; }

        [DataMember] public int HorizonTo { get; set; }

        [DataMember] public double TimeUnitInterval { get; set; }

        [DataMember] public int TimeUnitId { get; set; } = -1;

        /// <summary>学習データの最後の値 (古い順) と時刻。</summary>
        [DataMember] public List<double> TailValues { get; set; } = new List<double>();

        [DataMember] public List<double> TailTimes { get; set; } = new List<double>();

        /// <summary>系列全体 (学習と評価のデータ) の最後の値 (古い順) と時刻: 自動で作る予測データ。</summary>
        [DataMember] public List<double> LastValues { get; set; } = new List<double>();

        [DataMember] public List<double> LastTimes { get; set; } = new List<double>();

        /// <summary>学習に使ったデータ統計の保存形 (保存のときに作る)。</summary>
        [DataMember] public StatisticsRecord StatisticsRecord { get; set; }

        /// <summary>学習に使ったデータ統計 (読み込んだモデルでは保存形から組み立て直したもの)。</summary>
        public object Statistics { get; set; }

        /// <summary>学習設定 (保存はしない)。</summary>
        public LearningConfig Config { get; set; }

        public bool IsClassification => Kind == ModelKind.Classify || Kind == ModelKind.MultiClassify;

        public int Dimension => 1 + Features.Sum(f => f.Width);

        /// <summary>列名から表の列番号を引く。無い列があれば E_COLUMN_NOT_FOUND。</summary>
        public int[] MapColumns(Table table)
        {
            var idx = Features.Select(f => table.IndexOf(f.Name)).ToArray();
            var missing = Features.Where((f, i) => idx[i] < 0).Select(f => f.Name).ToList();
            if (missing.Count > 0)
            {
                var msg = "Columns used by the model are not in the data file: " + string.Join(", ", missing);
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg,
                    new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", string.Join(", ", missing)));
            }
            return idx;
        }

        /// <summary>1 行を特徴ベクトルにする (先頭は切片の 1)。</summary>
        public double[] Encode(string[] row, int[] idx)
        {
            var x = new double[Dimension];
            x[0] = 1;
            int o = 1;
            for (int j = 0; j < Features.Count; j++)
            {
                Features[j].Encode(row[idx[j]], x, o);
                o += Features[j].Width;
            }
            return x;
        }

        /// <summary>特徴 j が x の中で占める範囲。</summary>
        public int Offset(int j) => 1 + Features.Take(j).Sum(f => f.Width);

        /// <summary>出力 k への各特徴の寄与 (重み × 値)。</summary>
        public double[] Contributions(double[] x, int k)
        {
            var w = Weights[k];
            var c = new double[Features.Count];
            int o = 1;
            for (int j = 0; j < Features.Count; j++)
            {
                for (int p = 0; p < Features[j].Width; p++)
                {
                    c[j] += w[o + p] * x[o + p];
                }
                o += Features[j].Width;
            }
            return c;
        }

        public static double Dot(double[] w, double[] x)
        {
            double s = 0;
            for (int i = 0; i < w.Length; i++)
            {
                s += w[i] * x[i];
            }
            return s;
        }

        public static double Sigmoid(double z) => 1.0 / (1.0 + Math.Exp(-Math.Max(-40, Math.Min(40, z))));

        /// <summary>分類: クラスごとの確率 (Classes の順)。2 値分類は陽性・陰性。</summary>
        public double[] Probabilities(double[] x)
        {
            if (Kind == ModelKind.Classify)
            {
                double p = Sigmoid(Dot(Weights[0], x));
                return new[] { p, 1 - p };
            }
            var s = Weights.Select(w => Sigmoid(Dot(w, x))).ToArray();
            double sum = s.Sum();
            return s.Select(v => sum > 0 ? v / sum : 1.0 / s.Length).ToArray();
        }

        /// <summary>回帰の予測値。</summary>
        public double PredictValue(double[] x) => TargetMean + TargetScale * Dot(Weights[0], x);

        public void Save(string path)
        {
            if (Statistics is DataSetStats stats)
            {
                StatisticsRecord = StatisticsRecord.Of(stats);
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (var s = File.Create(path))
                {
                    new DataContractJsonSerializer(typeof(LearningModel)).WriteObject(s, this);
                }
                FilePath = path;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message, new ErrorInfo(ResultCodes.E_IO_ERROR, e.Message).With("ErrorPath", path));
            }
        }

        /// <summary>読み込む。学習設定とデータ統計も組み立て直す。</summary>
        public static LearningModel Load(string path)
        {
            var m = Json.Load<LearningModel>(path);
            m.FilePath = path;
            m.Config = new LearningConfig(m.DoCV ? m.KFold : 1, null) { ModelTimeZoneId = m.TimeZoneId ?? string.Empty };
            m.Statistics = m.StatisticsRecord?.ToStatistics(m.Config);
            return m;
        }
    }

    /// <summary>JSON ファイルの読み書き。</summary>
    public static class Json
    {
        public static void Save<T>(string path, T obj)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (var s = File.Create(path))
                {
                    new DataContractJsonSerializer(typeof(T)).WriteObject(s, obj);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new EngineException(ResultCodes.E_IO_ERROR, e.Message, new ErrorInfo(ResultCodes.E_IO_ERROR, e.Message).With("ErrorPath", path));
            }
        }

        public static T Load<T>(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new EngineException(ResultCodes.E_STREAM_OPEN_FAILED, "The file does not exist: " + path,
                    new ErrorInfo(ResultCodes.E_STREAM_OPEN_FAILED, "The file does not exist: " + path).With("ErrorPath", path ?? string.Empty));
            }
            try
            {
                using (var s = File.OpenRead(path))
                {
                    return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(s);
                }
            }
            catch (SerializationException e)
            {
                throw new EngineException(ResultCodes.E_INVALIDDATA, "The file is not a saved " + typeof(T).Name + ": " + e.Message,
                    new ErrorInfo(ResultCodes.E_INVALIDDATA, e.Message).With("ErrorPath", path));
            }
        }
    }

    /// <summary>学習。重い処理の途中でキャンセルを確かめ、進捗を通知する。</summary>
    public static class Learner
    {
        private const int Iterations = 400;
        private const double Rate = 0.5;
        private const double L2 = 1e-3;

        /// <summary>学習データを読み、目的変数の列を確かめる。目的変数が空なら E_INSUFFICIENTDATA。</summary>
        private static Table ReadTraining(string path, string target, out int ti)
        {
            if (string.IsNullOrEmpty(target))
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No target column is given.");
            }
            var table = Table.Read(path);
            ti = table.IndexOf(target);
            if (ti < 0)
            {
                var msg = "The target column is not in the data file: " + target;
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", target));
            }
            int k = ti;
            if (table.Rows.All(r => ColumnAnalyzer.IsMissing(r[k])))
            {
                var msg = "The target column has no values: " + target;
                throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", target));
            }
            return table;
        }

        /// <summary>説明変数: 統計の列のうち目的変数以外で使う列 (型 None は除く)。列が無ければ表の列すべて。</summary>
        private static List<FeatureSpec> FitFeatures(Table table, ColumnList columns, string target, List<string[]> rows, IEnumerable<string> exclude)
        {
            var ex = new HashSet<string>(exclude ?? Enumerable.Empty<string>()) { target };
            IEnumerable<Column> cols = columns != null && columns.Columns.Count > 0
                ? columns.Columns
                : ColumnAnalyzer.Analyze(table);
            var specs = new List<FeatureSpec>();
            foreach (var c in cols)
            {
                int i = table.IndexOf(c.Name);
                if (i < 0 || ex.Contains(c.Name) || c.Type == ColumnType.None || c.Usage == 1)
                {
                    continue;
                }
                var f = FeatureSpec.Fit(c.Name, c.Type, rows.Select(r => r[i]).ToList());
                if (f.Width > 0)
                {
                    specs.Add(f);
                }
            }
            return specs;
        }

        private static void Progress(Project project, double rate)
        {
            project?.Notify(new Notification { Kind = NotificationKind.Progress, Progress = rate });
        }

        /// <summary>分類 (2 値または多値)。</summary>
        public static LearningModel TrainClassify(Project project, string trainPath, DataSetStats stats, LearningConfig config, CancellationToken token)
        {
            int ti;
            var table = ReadTraining(trainPath, stats?.Target?.Name, out ti);
            var rows = table.Rows.Where(r => !ColumnAnalyzer.IsMissing(r[ti])).ToList();
            var counts = rows.GroupBy(r => r[ti].Trim()).OrderByDescending(g => g.Count()).ThenBy(g => g.Key, StringComparer.Ordinal).ToList();
            if (counts.Count < 2)
            {
                var msg = "The target column has only one value: " + stats.Target.Name;
                throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", stats.Target.Name));
            }
            var model = new LearningModel
            {
                TargetName = stats.Target.Name,
                TrainRowCount = rows.Count,
                TrainDataPath = trainPath,
                Statistics = stats,
                Config = config,
            };
            ApplyConfig(model, config);
            var classes = counts.Select(g => g.Key).ToList();
            if (classes.Count == 2 && stats.ModelType != (int)ModelKind.MultiClassify)
            {
                model.Kind = ModelKind.Classify;
                var pos = !string.IsNullOrEmpty(stats.TargetValue) && classes.Contains(stats.TargetValue.Trim()) ? stats.TargetValue.Trim() : classes[0];
                model.TargetValue = pos;
                model.Classes = new List<string> { pos, classes.First(c => c != pos) };
            }
            else
            {
                model.Kind = ModelKind.MultiClassify;
                model.Classes = classes;
            }
            model.ClassCounts = model.Classes.Select(c => (long)rows.Count(r => r[ti].Trim() == c)).ToList();
            model.Features = FitFeatures(table, new ColumnList(stats.Columns), model.TargetName, rows, null);
            var idx = model.MapColumns(table);
            var xs = rows.Select(r => model.Encode(r, idx)).ToList();
            int outputs = model.Kind == ModelKind.Classify ? 1 : model.Classes.Count;
            for (int k = 0; k < outputs; k++)
            {
                var label = model.Classes[k];
                var y = rows.Select(r => r[ti].Trim() == label ? 1.0 : 0.0).ToArray();
                model.Weights.Add(Logistic(xs, y, token, rate => Progress(project, (k + rate) / outputs)));
            }
            Progress(project, 1.0);
            return model;
        }

        /// <summary>回帰 (最小二乗)。</summary>
        public static LearningModel TrainRegression(Project project, string trainPath, DataSetStats stats, LearningConfig config, CancellationToken token)
        {
            int ti;
            var table = ReadTraining(trainPath, stats?.Target?.Name, out ti);
            var spec = new FeatureSpec { Type = (int)ColumnType.Real };
            var rows = table.Rows.Where(r => !double.IsNaN(spec.Raw(r[ti]))).ToList();
            if (rows.Count < 2)
            {
                var msg = "The target column has too few numbers: " + stats.Target.Name;
                throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", stats.Target.Name));
            }
            var model = new LearningModel
            {
                Kind = ModelKind.Regression,
                TargetName = stats.Target.Name,
                TrainRowCount = rows.Count,
                TrainDataPath = trainPath,
                Statistics = stats,
                Config = config,
            };
            ApplyConfig(model, config);
            var y = rows.Select(r => spec.Raw(r[ti])).ToArray();
            model.TargetMean = y.Average();
            double sd = Math.Sqrt(y.Sum(v => (v - model.TargetMean) * (v - model.TargetMean)) / Math.Max(1, y.Length - 1));
            model.TargetScale = sd > 0 ? sd : 1;
            model.Features = FitFeatures(table, new ColumnList(stats.Columns), model.TargetName, rows, null);
            var idx = model.MapColumns(table);
            var xs = rows.Select(r => model.Encode(r, idx)).ToList();
            token.ThrowIfCancellationRequested();
            model.Weights.Add(LeastSquares(xs, y.Select(v => (v - model.TargetMean) / model.TargetScale).ToArray()));
            Progress(project, 1.0);
            return model;
        }

        /// <summary>時系列回帰: 時刻順に並べた目的変数の過去の値 (ラグ) から、from〜to 時点先を予測時点ごとの最小二乗で学習する。</summary>
        public static LearningModel TrainTimeRegression(Project project, string trainPath, DataSetStats stats, int from, int to, LearningConfig config, CancellationToken token)
        {
            int ti;
            var table = ReadTraining(trainPath, stats?.Target?.Name, out ti);
            from = Math.Max(1, from);
            to = Math.Max(from, to);
            var model = new LearningModel
            {
                Kind = ModelKind.TimeRegression,
                TargetName = stats.Target.Name,
                TrainDataPath = trainPath,
                Statistics = stats,
                Config = config,
                HorizonFrom = from,
                HorizonTo = to,
            };
            ApplyConfig(model, config);
            model.TimeColumn = TimeSeries.FindTimeColumn(table, new ColumnList(stats.Columns), model.TargetName);
            var series = TimeSeries.Read(table, model.TimeColumn, model.TargetName);
            int n = series.Values.Count;
            model.Lags = Math.Max(1, Math.Min(7, (n - to) / 4));
            if (n - model.Lags - to + 1 < 2)
            {
                var msg = "Too few rows to learn a time series: " + n;
                throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", model.TargetName));
            }
            model.TrainRowCount = n;
            model.TargetMean = series.Values.Average();
            double sd = Math.Sqrt(series.Values.Sum(v => (v - model.TargetMean) * (v - model.TargetMean)) / Math.Max(1, n - 1));
            model.TargetScale = sd > 0 ? sd : 1;
            model.TimeUnitInterval = series.Interval;
            model.TimeUnitId = series.TimeUnitId;
            model.Features = Enumerable.Range(0, model.Lags).Select(l => new FeatureSpec { Name = "lag" + (l + 1), Type = (int)ColumnType.Real }).ToList();
            for (int h = from; h <= to; h++)
            {
                token.ThrowIfCancellationRequested();
                var xs = new List<double[]>();
                var y = new List<double>();
                for (int i = model.Lags - 1; i + h < n; i++)
                {
                    xs.Add(model.LagVector(series.Values, i));
                    y.Add((series.Values[i + h] - model.TargetMean) / model.TargetScale);
                }
                model.Weights.Add(LeastSquares(xs, y.ToArray()));
                Progress(project, (h - from + 1.0) / (to - from + 1));
            }
            model.TailValues = series.Values.Skip(n - model.Lags).ToList();
            model.TailTimes = series.Times.Skip(n - model.Lags).ToList();
            // 統計計算に渡された系列情報があれば、その系列全体の最後 (なければ学習データの最後)
            var whole = TimeLineForecastInfo.SeriesOf(stats)?.Get(model.TargetName).Series ?? series;
            model.LastValues = whole.Values.Skip(whole.Values.Count - model.Lags).ToList();
            model.LastTimes = whole.Times.Skip(whole.Times.Count - model.Lags).ToList();
            return model;
        }

        private static void ApplyConfig(LearningModel model, LearningConfig config)
        {
            if (config != null)
            {
                model.KFold = config.KFold;
                model.DoCV = config.IsDoCV;
                model.TimeZoneId = config.ModelTimeZoneId;
            }
        }

        /// <summary>ロジスティック回帰 (勾配降下, L2 正則化)。</summary>
        public static double[] Logistic(List<double[]> xs, double[] y, CancellationToken token, Action<double> progress)
        {
            int d = xs.Count > 0 ? xs[0].Length : 1;
            var w = new double[d];
            int n = xs.Count;
            for (int it = 0; it < Iterations; it++)
            {
                token.ThrowIfCancellationRequested();
                var g = new double[d];
                for (int i = 0; i < n; i++)
                {
                    double e = LearningModel.Sigmoid(LearningModel.Dot(w, xs[i])) - y[i];
                    var x = xs[i];
                    for (int j = 0; j < d; j++)
                    {
                        g[j] += e * x[j];
                    }
                }
                for (int j = 0; j < d; j++)
                {
                    w[j] -= Rate * (g[j] / n + (j == 0 ? 0 : L2 * w[j]));
                }
                if (it % 50 == 0)
                {
                    progress?.Invoke((double)it / Iterations);
                }
            }
            return w;
        }

        /// <summary>最小二乗 (わずかなリッジ項つきの正規方程式をガウスの消去法で解く)。</summary>
        public static double[] LeastSquares(List<double[]> xs, double[] y)
        {
            int d = xs.Count > 0 ? xs[0].Length : 1;
            var a = new double[d, d + 1];
            for (int i = 0; i < xs.Count; i++)
            {
                var x = xs[i];
                for (int p = 0; p < d; p++)
                {
                    for (int q = 0; q < d; q++)
                    {
                        a[p, q] += x[p] * x[q];
                    }
                    a[p, d] += x[p] * y[i];
                }
            }
            for (int p = 1; p < d; p++)
            {
                a[p, p] += 1e-6 * Math.Max(1, xs.Count);
            }
            for (int c = 0; c < d; c++)
            {
                int piv = c;
                for (int r = c + 1; r < d; r++)
                {
                    if (Math.Abs(a[r, c]) > Math.Abs(a[piv, c]))
                    {
                        piv = r;
                    }
                }
                for (int k = 0; k <= d; k++)
                {
                    var t = a[c, k];
                    a[c, k] = a[piv, k];
                    a[piv, k] = t;
                }
                if (Math.Abs(a[c, c]) < 1e-12)
                {
                    continue;
                }
                for (int r = 0; r < d; r++)
                {
                    if (r == c)
                    {
                        continue;
                    }
                    double f = a[r, c] / a[c, c];
                    for (int k = c; k <= d; k++)
                    {
                        a[r, k] -= f * a[c, k];
                    }
                }
            }
            var w = new double[d];
            for (int c = 0; c < d; c++)
            {
                w[c] = Math.Abs(a[c, c]) < 1e-12 ? 0 : a[c, d] / a[c, c];
            }
            return w;
        }
    }

    /// <summary>時系列: 時刻の列と目的変数の列から、時刻順の値の並びを作る。</summary>
    public class TimeSeries
    {
        public List<double> Times { get; } = new List<double>();

        public List<double> Values { get; } = new List<double>();

        public double Interval { get; set; }

        public int TimeUnitId { get; set; } = -1;

        /// <summary>時刻の列: 用途が時刻 (3) の列, なければ日付・日時型の最初の列, それもなければ空 (行の順)。</summary>
        public static string FindTimeColumn(Table table, ColumnList columns, string target)
        {
            var c = columns?.Columns.FirstOrDefault(x => x.Usage == 3 && table.IndexOf(x.Name) >= 0);
            if (c != null)
            {
                return c.Name;
            }
            foreach (var col in ColumnAnalyzer.Analyze(table))
            {
                if (col.Name != target && (col.Type == ColumnType.Date || col.Type == ColumnType.DateTime))
                {
                    return col.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>時刻を文字列にする (行の順なら行番号)。</summary>
        public static string TimeText(string timeColumn, double t) =>
            string.IsNullOrEmpty(timeColumn)
                ? ((long)Math.Round(t)).ToString(System.Globalization.CultureInfo.InvariantCulture)
                : ColumnAnalyzer.FromUnixTime(t).ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>時間の単位 (SodaCoreWrapper.TimeUnitType) の時刻の書式: compact なら評価の時刻 0 の形 (yyyyMM など)、でなければ予測の出力の形 (yyyy-MM など)。</summary>
        public static string TimeFormat(int unitId, bool compact)
        {
            switch (unitId)
            {
                case 1:
                    return "yyyy";
                case 2:
                case 7:
                    return compact ? "yyyyMM" : "yyyy-MM";
                case 4:
                    return compact ? "yyyyMMddHH" : "yyyy-MM-dd HH:mm";
                case 5:
                    return compact ? "yyyyMMddHHmm" : "yyyy-MM-dd HH:mm";
                case 6:
                    return compact ? "yyyyMMdd" : "yyyy-MM-dd HH:mm:ss";
                default:
                    return compact ? "yyyyMMdd" : "yyyy-MM-dd";
            }
        }

        /// <summary>時刻 t から h 時点先の時刻: 間隔が年・月・週・日の単位なら暦で (その単位の数ずつ)、ほかは間隔 (秒) ずつ進める。</summary>
        public static double AddSteps(double t, int h, double interval)
        {
            int unit;
            long count;
            ColumnAnalyzer.TimeUnitOf(new List<double> { 0, interval }, out unit, out count);
            var d = ColumnAnalyzer.FromUnixTime(t);
            switch (unit)
            {
                case 1:
                    return ColumnAnalyzer.ToUnixTime(d.AddYears((int)(h * count)));
                case 2:
                    return ColumnAnalyzer.ToUnixTime(d.AddMonths((int)(h * count)));
                case 20:
                    return ColumnAnalyzer.ToUnixTime(d.AddDays(7 * h * count));
                case 3:
                    return ColumnAnalyzer.ToUnixTime(d.AddDays(h * count));
                default:
                    return t + h * interval;
            }
        }

        public static TimeSeries Read(Table table, string timeColumn, string target)
        {
            bool byOrder = string.IsNullOrEmpty(timeColumn);
            int ci = byOrder ? -1 : table.IndexOf(timeColumn);
            int ti = table.IndexOf(target);
            if ((!byOrder && ci < 0) || ti < 0)
            {
                var name = ci < 0 ? timeColumn : target;
                var msg = "The column is not in the data file: " + name;
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", name));
            }
            var tf = new FeatureSpec { Type = (int)ColumnType.DateTime };
            var vf = new FeatureSpec { Type = (int)ColumnType.Real };
            var pts = table.Rows.Select((r, i) => new { t = byOrder ? i : tf.Raw(r[ci]), v = vf.Raw(r[ti]) })
                .Where(p => !double.IsNaN(p.t) && !double.IsNaN(p.v)).OrderBy(p => p.t).ToList();
            var s = new TimeSeries();
            foreach (var p in pts)
            {
                s.Times.Add(p.t);
                s.Values.Add(p.v);
            }
            var diffs = s.Times.Zip(s.Times.Skip(1), (a, b) => b - a).Where(d => d > 0).OrderBy(d => d).ToList();
            s.Interval = diffs.Count > 0 ? diffs[diffs.Count / 2] : 1;
            int unit = 0;
            long interval;
            if (!byOrder)
            {
                ColumnAnalyzer.TimeUnitOf(s.Times, out unit, out interval);
            }
            s.TimeUnitId = unit;
            return s;
        }
    }

    public partial class LearningModel
    {
        /// <summary>重みだけを替えた写し (交差検証の各分割のモデル)。</summary>
        public LearningModel WithWeights(List<double[]> weights)
        {
            var c = (LearningModel)MemberwiseClone();
            c.Weights = weights;
            return c;
        }

        /// <summary>時系列: 位置 i までのラグの特徴ベクトル (切片, 新しい順の標準化した値)。</summary>
        public double[] LagVector(IList<double> values, int i)
        {
            var x = new double[1 + Lags];
            x[0] = 1;
            for (int l = 0; l < Lags; l++)
            {
                x[1 + l] = (values[i - l] - TargetMean) / TargetScale;
            }
            return x;
        }

        /// <summary>時系列: 位置 i から h 時点先の予測値。</summary>
        public double Forecast(IList<double> values, int i, int h) =>
            TargetMean + TargetScale * Dot(Weights[h - HorizonFrom], LagVector(values, i));
    }
}
