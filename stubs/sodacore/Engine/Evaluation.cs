// Stand-in for the native SodaCore engine: evaluation of a learned model on the evaluation split, with the metrics
// the GUI shows (accuracy, precision, recall, F1, AUC, ROC and lift points, confusion matrix; RMSE, MAE, R2 and the
// value distribution; per-time errors). Results are saved as small JSON files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

namespace sodacore.Engine
{
    /// <summary>点 (x, y) の並び。</summary>
    [DataContract]
    public class Plots
    {
        [DataMember] public List<double> X { get; set; } = new List<double>();

        [DataMember] public List<double> Y { get; set; } = new List<double>();

        public void Add(double x, double y)
        {
            X.Add(x);
            Y.Add(y);
        }
    }

    /// <summary>しきい値 1 つでの 2 値分類の指標。混同行列は [実際][予測], 陽性が先頭。</summary>
    [DataContract]
    public class EvalMetrics
    {
        [DataMember] public double Thres { get; set; }

        [DataMember] public double Accuracy { get; set; }

        [DataMember] public double Precision { get; set; }

        [DataMember] public double Recall { get; set; }

        [DataMember] public double FMeasure { get; set; }

        [DataMember] public List<List<double>> Confusion { get; set; } = new List<List<double>>();

        public static EvalMetrics Count(double thres, IList<double> probs, IList<bool> actual)
        {
            double tp = 0, fp = 0, fn = 0, tn = 0;
            for (int i = 0; i < probs.Count; i++)
            {
                bool pred = probs[i] >= thres;
                if (actual[i])
                {
                    if (pred) tp++; else fn++;
                }
                else
                {
                    if (pred) fp++; else tn++;
                }
            }
            var m = new EvalMetrics { Thres = thres };
            double n = tp + fp + fn + tn;
            m.Accuracy = n > 0 ? (tp + tn) / n : 0;
            m.Precision = tp + fp > 0 ? tp / (tp + fp) : 0;
            m.Recall = tp + fn > 0 ? tp / (tp + fn) : 0;
            m.FMeasure = m.Precision + m.Recall > 0 ? 2 * m.Precision * m.Recall / (m.Precision + m.Recall) : 0;
            m.Confusion = new List<List<double>> { new List<double> { tp, fn }, new List<double> { fp, tn } };
            return m;
        }
    }

    /// <summary>評価結果の基底。</summary>
    [DataContract]
    [KnownType(typeof(ClassifyEvalResult))]
    [KnownType(typeof(MultiClassifyEvalResult))]
    [KnownType(typeof(RegressionEvalResult))]
    [KnownType(typeof(TimeRegressionEvalResult))]
    [KnownType(typeof(ComparationResult))]
    public class EvalResult
    {
        [DataMember] public string TargetName { get; set; }

        [DataMember] public int RowCount { get; set; }

        /// <summary>モデルの良さ 1 (低い)〜9 (高い)。GUI は (レベル + 1) / 2 個の星を出す (偶数は半分の星)。</summary>
        [DataMember] public int ModelLevel { get; set; } = 5;

        /// <summary>星 2, 3, 4, 5 の境 (GUI の精度の表 ModelAccuracySummaryViewModel.GetAccuracyRange と同じ)。</summary>
        public static readonly double[] AucBounds = { 0.56, 0.63, 0.74, 0.88 };

        public static readonly double[] AccuracyBounds = { 0.20, 0.40, 0.675, 0.925 };

        public static readonly double[] R2Bounds = { 0.1, 0.3, 0.6, 0.9 };

        /// <summary>誤差率の中央値 (小さいほど良い)。</summary>
        public static readonly double[] ErrorRateBounds = { 0.70, 0.35, 0.15, 0.03 };

        /// <summary>
        /// 主な指標からモデルの良さを決める: 星の数 n の範囲の悪い側の半分は 2n-1、良い側の半分は 2n (星 5 は 9)。
        /// worst は星 1 の範囲の悪い端。
        /// </summary>
        public static int LevelOf(double score, double worst, double[] bounds)
        {
            if (double.IsNaN(score))
            {
                return 1;
            }
            double sign = bounds[3] > bounds[0] ? 1 : -1;
            double lo = worst;
            for (int k = 0; k < bounds.Length; k++)
            {
                if (sign * score < sign * bounds[k])
                {
                    return 2 * k + (sign * score >= sign * (lo + bounds[k]) / 2 ? 2 : 1);
                }
                lo = bounds[k];
            }
            return 9;
        }

        public void Save(string path) => Json.Save<EvalResult>(path, this);

        public static EvalResult Load(string path) => Json.Load<EvalResult>(path);
    }

    [DataContract]
    public class ClassifyEvalResult : EvalResult
    {
        /// <summary>陽性, 陰性。</summary>
        [DataMember] public List<string> Labels { get; set; } = new List<string>();

        [DataMember] public List<EvalMetrics> Metrics { get; set; } = new List<EvalMetrics>();

        [DataMember] public int DefaultIndex { get; set; }

        [DataMember] public double Auc { get; set; }

        [DataMember] public Plots Roc { get; set; } = new Plots();

        /// <summary>陽性・陰性それぞれの予測確率の分布 (x = 確率の階級の中央, y = 件数)。</summary>
        [DataMember] public Plots PosiDist { get; set; } = new Plots();

        [DataMember] public Plots NegaDist { get; set; } = new Plots();

        [DataMember] public List<double> PredDistProbs { get; set; } = new List<double>();

        [DataMember] public List<int> PredDistPosiNums { get; set; } = new List<int>();

        [DataMember] public List<int> PredDistNegaNums { get; set; } = new List<int>();

        [DataMember] public List<string> PredDistAxisNames { get; set; } = new List<string>();

        [DataMember] public double PredDistAverageRate { get; set; }

        /// <summary>リフト: 確率の高い順に上位 10%, 20%, ... を取ったときの陽性の割合。</summary>
        [DataMember] public List<double> DistTopProbs { get; set; } = new List<double>();

        [DataMember] public List<string> DistTopAxisNames { get; set; } = new List<string>();

        [DataMember] public double DistTopAverageRate { get; set; }

        public EvalMetrics Default => Metrics[DefaultIndex];
    }

    [DataContract]
    public class MultiClassifyEvalResult : EvalResult
    {
        [DataMember] public List<string> Labels { get; set; } = new List<string>();

        /// <summary>[実際][予測]。</summary>
        [DataMember] public List<List<double>> Confusion { get; set; } = new List<List<double>>();

        [DataMember] public double Accuracy { get; set; }

        [DataMember] public double Precision { get; set; }

        [DataMember] public double Recall { get; set; }

        [DataMember] public double FMeasure { get; set; }

        [DataMember] public Dictionary<string, double> PrecisionMap { get; set; } = new Dictionary<string, double>();

        [DataMember] public Dictionary<string, double> RecallMap { get; set; } = new Dictionary<string, double>();
    }

    /// <summary>回帰の評価結果。</summary>
    [DataContract]
    public class RegressionEvalResult : RegressionMetrics
    {
    }

    /// <summary>回帰・時系列回帰に共通の誤差の指標。</summary>
    [DataContract]
    public class RegressionMetrics : EvalResult
    {
        [DataMember] public double Rmse { get; set; }

        [DataMember] public double Mae { get; set; }

        [DataMember] public double MedianAe { get; set; }

        [DataMember] public double MedianAeRate { get; set; }

        [DataMember] public double R2 { get; set; }

        /// <summary>実際の値 (x) と予測値 (y)。</summary>
        [DataMember] public Plots DistPlots { get; set; } = new Plots();

        [DataMember] public double DistAxisMin { get; set; }

        [DataMember] public double DistAxisMax { get; set; }

        [DataMember] public List<string> ErrorDistAxisNames { get; set; } = new List<string>();

        /// <summary>誤差の階級ごとの割合 (件数 / 行数)。</summary>
        [DataMember] public List<double> ErrorDistAxisPlots { get; set; } = new List<double>();

        /// <summary>行ごとの誤差 (予測 − 実際)。比較に使う。</summary>
        [DataMember] public List<double> Errors { get; set; } = new List<double>();

        /// <summary>誤差の指標を計算する。</summary>
        public void Compute(IList<double> actual, IList<double> pred)
        {
            int n = actual.Count;
            RowCount = n;
            Errors = Enumerable.Range(0, n).Select(i => pred[i] - actual[i]).ToList();
            var abs = Errors.Select(Math.Abs).OrderBy(v => v).ToList();
            Rmse = n > 0 ? Math.Sqrt(Errors.Sum(e => e * e) / n) : 0;
            Mae = n > 0 ? abs.Average() : 0;
            MedianAe = Median(abs);
            var rates = Enumerable.Range(0, n).Where(i => actual[i] != 0).Select(i => Math.Abs(Errors[i] / actual[i])).OrderBy(v => v).ToList();
            MedianAeRate = Median(rates);
            double mean = n > 0 ? actual.Average() : 0;
            double sst = actual.Sum(v => (v - mean) * (v - mean));
            R2 = sst > 0 ? 1 - Errors.Sum(e => e * e) / sst : 0;
            for (int i = 0; i < n; i++)
            {
                DistPlots.Add(actual[i], pred[i]);
            }
            DistAxisMin = n > 0 ? Math.Min(actual.Min(), pred.Min()) : 0;
            DistAxisMax = n > 0 ? Math.Max(actual.Max(), pred.Max()) : 0;
            const int bins = 10;
            double lo = n > 0 ? Errors.Min() : 0, hi = n > 0 ? Errors.Max() : 0;
            double w = hi > lo ? (hi - lo) / bins : 1;
            ErrorDistAxisPlots = Enumerable.Repeat(0.0, bins).ToList();
            foreach (var e in Errors)
            {
                ErrorDistAxisPlots[Math.Min(bins - 1, (int)((e - lo) / w))] += 1.0 / n;
            }
            ErrorDistAxisNames = Enumerable.Range(0, bins)
                .Select(b => (lo + b * w).ToString("G4", CultureInfo.InvariantCulture) + "-" + (lo + (b + 1) * w).ToString("G4", CultureInfo.InvariantCulture)).ToList();
            ModelLevel = LevelOf(R2, 0, R2Bounds);
        }

        public static double Median(List<double> sorted) =>
            sorted.Count == 0 ? 0 : (sorted.Count % 2 == 1 ? sorted[sorted.Count / 2] : (sorted[sorted.Count / 2 - 1] + sorted[sorted.Count / 2]) / 2);
    }

    [DataContract]
    public class TimeRegressionEvalResult : RegressionMetrics
    {
        [DataMember] public List<string> SeriesNames { get; set; } = new List<string>();

        /// <summary>予測時点 (何時点先か)。</summary>
        [DataMember] public List<int> Timings { get; set; } = new List<int>();

        [DataMember] public List<string> MetricNames { get; set; } = new List<string> { "MedianAE", "MedianAERate", "MAE", "RMSE", "R2", "Coverage" };

        /// <summary>[系列][予測時点][指標]。</summary>
        [DataMember] public List<List<List<double>>> MetricMatrix { get; set; } = new List<List<List<double>>>();

        [DataMember] public int TimeUnitInterval { get; set; } = 1;

        [DataMember] public string TimeAtXisZero { get; set; } = string.Empty;

        /// <summary>[0][系列]: 実際の値 (x = 時刻 0 からの時点数)。</summary>
        [DataMember] public List<List<Plots>> TargetPlots { get; set; } = new List<List<Plots>>();

        /// <summary>[系列][予測時点]。</summary>
        [DataMember] public List<List<Plots>> PredictionPlots { get; set; } = new List<List<Plots>>();

        [DataMember] public List<List<Plots>> PredictionUpper { get; set; } = new List<List<Plots>>();

        [DataMember] public List<List<Plots>> PredictionLower { get; set; } = new List<List<Plots>>();

        [DataMember] public List<List<Plots>> ErrorPlots { get; set; } = new List<List<Plots>>();
    }

    /// <summary>モデル更新で新旧モデルの評価を比べた結果。</summary>
    [DataContract]
    public class ComparationResult : EvalResult
    {
        [DataMember] public EvalResult New { get; set; }

        [DataMember] public EvalResult Old { get; set; }

        /// <summary>行ごとに、新モデルで良くなった・悪くなった誤差 (x = 行番号, y = 誤差の差)。</summary>
        [DataMember] public Plots Improve { get; set; } = new Plots();

        [DataMember] public Plots Worsen { get; set; } = new Plots();

        [DataMember] public double AxisMin { get; set; }

        [DataMember] public double AxisMax { get; set; }

        /// <summary>行ごとに、旧モデル・新モデルが当たったか (分類) の 2x2 表: [旧 正/誤][新 正/誤]。</summary>
        [DataMember] public List<List<double>> CorrectMatrix { get; set; } = new List<List<double>>();

        /// <summary>評価ファイルの行ごとの予測 (新旧) の表。</summary>
        [DataMember] public List<string> MergedHeader { get; set; } = new List<string>();

        [DataMember] public List<string[]> MergedRows { get; set; } = new List<string[]>();
    }

    /// <summary>評価: 評価データを予測し、実際の値と比べる。</summary>
    public static class Evaluator
    {
        /// <summary>評価データ 1 行ごとの予測 (分類は確率, 回帰は値)。目的変数が欠損の行は除く。</summary>
        public class Scored
        {
            public Table Table;
            public List<string[]> Rows = new List<string[]>();
            public List<double[]> X = new List<double[]>();
            public List<string> Actual = new List<string>();
            public List<double[]> Probs = new List<double[]>();
            public List<double> Values = new List<double>();

            /// <summary>行ごとに予測したモデル (交差検証ではその行を除いて学習したモデル)。</summary>
            public List<LearningModel> Models = new List<LearningModel>();
        }

        /// <summary>評価データが学習データそのもので、モデルが交差検証の設定なら、分割ごとに学習し直して外した行を予測する。</summary>
        private static bool CrossValidates(LearningModel model, string evalPath, int rows)
        {
            if (!model.DoCV || model.KFold < 2 || model.Kind == ModelKind.TimeRegression || rows < model.KFold
                || string.IsNullOrEmpty(model.TrainDataPath) || string.IsNullOrEmpty(evalPath))
            {
                return false;
            }
            return string.Equals(System.IO.Path.GetFullPath(model.TrainDataPath), System.IO.Path.GetFullPath(evalPath), StringComparison.OrdinalIgnoreCase);
        }

        private static void CrossValidate(LearningModel model, Scored s, CancellationToken token)
        {
            int k = model.KFold;
            var spec = new FeatureSpec { Type = (int)ColumnType.Real };
            for (int f = 0; f < k; f++)
            {
                var train = Enumerable.Range(0, s.Rows.Count).Where(i => i % k != f).ToList();
                var test = Enumerable.Range(0, s.Rows.Count).Where(i => i % k == f).ToList();
                var xs = train.Select(i => s.X[i]).ToList();
                var weights = new List<double[]>();
                if (model.IsClassification)
                {
                    int outputs = model.Kind == ModelKind.Classify ? 1 : model.Classes.Count;
                    for (int o = 0; o < outputs; o++)
                    {
                        var label = model.Classes[o];
                        weights.Add(Learner.Logistic(xs, train.Select(i => s.Actual[i] == label ? 1.0 : 0.0).ToArray(), token, null));
                    }
                }
                else
                {
                    var keep = train.Where(i => !double.IsNaN(spec.Raw(s.Actual[i]))).ToList();
                    weights.Add(Learner.LeastSquares(keep.Select(i => s.X[i]).ToList(),
                        keep.Select(i => (spec.Raw(s.Actual[i]) - model.TargetMean) / model.TargetScale).ToArray()));
                }
                var fm = model.WithWeights(weights);
                foreach (var i in test)
                {
                    s.Models[i] = fm;
                    if (model.IsClassification)
                    {
                        s.Probs[i] = fm.Probabilities(s.X[i]);
                    }
                    else
                    {
                        s.Values[i] = fm.PredictValue(s.X[i]);
                    }
                }
            }
        }

        public static Scored Score(LearningModel model, string evalPath, CancellationToken token, bool requireTarget = true)
        {
            var table = Table.Read(evalPath);
            int ti = table.IndexOf(model.TargetName);
            if (ti < 0 && requireTarget)
            {
                var msg = "The target column is not in the evaluation data: " + model.TargetName;
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", model.TargetName));
            }
            var idx = model.MapColumns(table);
            var s = new Scored { Table = table };
            foreach (var r in table.Rows)
            {
                token.ThrowIfCancellationRequested();
                if (ti >= 0 && ColumnAnalyzer.IsMissing(r[ti]))
                {
                    continue;
                }
                var x = model.Encode(r, idx);
                s.Rows.Add(r);
                s.X.Add(x);
                s.Actual.Add(ti >= 0 ? r[ti].Trim() : string.Empty);
                s.Models.Add(model);
                if (model.IsClassification)
                {
                    s.Probs.Add(model.Probabilities(x));
                }
                else
                {
                    s.Values.Add(model.PredictValue(x));
                }
            }
            if (s.Rows.Count == 0)
            {
                var msg = "The evaluation data has no rows with a target value.";
                throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", model.TargetName));
            }
            if (requireTarget && CrossValidates(model, evalPath, s.Rows.Count))
            {
                CrossValidate(model, s, token);
            }
            return s;
        }

        /// <summary>2 値分類の評価。targetValue (ROC の陽性) がモデルのもう一方のクラスなら、そのクラスを陽性として数える。</summary>
        public static ClassifyEvalResult Classify(LearningModel model, string evalPath, string outPath, FileFormat format, string targetValue, CancellationToken token)
        {
            RequireKind(model, ModelKind.Classify);
            var s = Score(model, evalPath, token);
            int pi = model.Classes.IndexOf(targetValue?.Trim()) == 1 ? 1 : 0;
            var probs = s.Probs.Select(p => p[pi]).ToList();
            var actual = s.Actual.Select(a => a == model.Classes[pi]).ToList();
            var r = new ClassifyEvalResult { TargetName = model.TargetName, RowCount = probs.Count, Labels = new List<string> { model.Classes[pi], model.Classes[1 - pi] } };
            for (int t = 0; t <= 20; t++)
            {
                r.Metrics.Add(EvalMetrics.Count(t / 20.0, probs, actual));
            }
            r.DefaultIndex = 10;
            // ROC と AUC (順位による)
            var order = Enumerable.Range(0, probs.Count).OrderByDescending(i => probs[i]).ToList();
            double P = actual.Count(a => a), N = actual.Count - P;
            double tp = 0, fp = 0;
            r.Roc.Add(0, 0);
            for (int k = 0; k < order.Count; k++)
            {
                if (actual[order[k]]) tp++; else fp++;
                if (k + 1 == order.Count || probs[order[k + 1]] != probs[order[k]])
                {
                    r.Roc.Add(N > 0 ? fp / N : 0, P > 0 ? tp / P : 0);
                }
            }
            r.Auc = Auc(probs, actual);
            // 予測確率の分布
            for (int b = 0; b < 10; b++)
            {
                double lo = b / 10.0, hi = (b + 1) / 10.0;
                Func<int, bool> inBin = i => probs[i] >= lo && (probs[i] < hi || (b == 9 && probs[i] <= 1));
                int pn = Enumerable.Range(0, probs.Count).Count(i => inBin(i) && actual[i]);
                int nn = Enumerable.Range(0, probs.Count).Count(i => inBin(i) && !actual[i]);
                r.PosiDist.Add((lo + hi) / 2, pn);
                r.NegaDist.Add((lo + hi) / 2, nn);
                r.PredDistProbs.Add(pn + nn > 0 ? (double)pn / (pn + nn) : 0);
                r.PredDistPosiNums.Add(pn);
                r.PredDistNegaNums.Add(nn);
                r.PredDistAxisNames.Add(string.Format(CultureInfo.InvariantCulture, "{0:0.0}-{1:0.0}", lo, hi));
            }
            r.PredDistAverageRate = actual.Count > 0 ? P / actual.Count : 0;
            // リフト
            for (int q = 1; q <= 10; q++)
            {
                int take = Math.Max(1, (int)Math.Round(order.Count * q / 10.0));
                r.DistTopProbs.Add(order.Take(take).Count(i => actual[i]) / (double)take);
                r.DistTopAxisNames.Add((q * 10).ToString(CultureInfo.InvariantCulture) + "%");
            }
            r.DistTopAverageRate = r.PredDistAverageRate;
            r.ModelLevel = EvalResult.LevelOf(r.Auc, 0, EvalResult.AucBounds);
            WriteOutput(model, s, outPath, format, r.Default.Thres);
            return r;
        }

        /// <summary>AUC: 陽性が陰性より高い確率を持つ組の割合 (同点は 1/2)。</summary>
        public static double Auc(IList<double> probs, IList<bool> actual)
        {
            var pos = Enumerable.Range(0, probs.Count).Where(i => actual[i]).Select(i => probs[i]).ToList();
            var neg = Enumerable.Range(0, probs.Count).Where(i => !actual[i]).Select(i => probs[i]).ToList();
            if (pos.Count == 0 || neg.Count == 0)
            {
                return 0.5;
            }
            double s = 0;
            foreach (var p in pos)
            {
                foreach (var n in neg)
                {
                    s += p > n ? 1 : (p == n ? 0.5 : 0);
                }
            }
            return s / (pos.Count * (double)neg.Count);
        }

        /// <summary>多値分類の評価。</summary>
        public static MultiClassifyEvalResult MultiClassify(LearningModel model, string evalPath, string outPath, FileFormat format, CancellationToken token)
        {
            if (!model.IsClassification)
            {
                RequireKind(model, ModelKind.MultiClassify);
            }
            var s = Score(model, evalPath, token);
            var labels = model.Classes.ToList();
            var r = new MultiClassifyEvalResult { TargetName = model.TargetName, RowCount = s.Rows.Count, Labels = labels };
            int k = labels.Count;
            var m = Enumerable.Range(0, k).Select(_ => Enumerable.Repeat(0.0, k).ToList()).ToList();
            int correct = 0;
            for (int i = 0; i < s.Rows.Count; i++)
            {
                int pred = ArgMax(s.Probs[i]);
                int act = labels.IndexOf(s.Actual[i]);
                if (act < 0)
                {
                    continue; // 学習に無かったクラス
                }
                m[act][pred]++;
                if (act == pred)
                {
                    correct++;
                }
            }
            r.Confusion = m;
            r.Accuracy = s.Rows.Count > 0 ? (double)correct / s.Rows.Count : 0;
            for (int c = 0; c < k; c++)
            {
                double col = Enumerable.Range(0, k).Sum(a => m[a][c]);
                double row = m[c].Sum();
                r.PrecisionMap[labels[c]] = col > 0 ? m[c][c] / col : 0;
                r.RecallMap[labels[c]] = row > 0 ? m[c][c] / row : 0;
            }
            r.Precision = r.PrecisionMap.Values.Average();
            r.Recall = r.RecallMap.Values.Average();
            r.FMeasure = r.Precision + r.Recall > 0 ? 2 * r.Precision * r.Recall / (r.Precision + r.Recall) : 0;
            r.ModelLevel = EvalResult.LevelOf(r.Accuracy, 0, EvalResult.AccuracyBounds);
            WriteOutput(model, s, outPath, format, 0.5);
            return r;
        }

        /// <summary>回帰の評価。</summary>
        public static RegressionEvalResult Regression(LearningModel model, string evalPath, string outPath, FileFormat format, CancellationToken token)
        {
            RequireKind(model, ModelKind.Regression);
            var s = Score(model, evalPath, token);
            var spec = new FeatureSpec { Type = (int)ColumnType.Real };
            var keep = Enumerable.Range(0, s.Rows.Count).Where(i => !double.IsNaN(spec.Raw(s.Actual[i]))).ToList();
            var r = new RegressionEvalResult { TargetName = model.TargetName };
            r.Compute(keep.Select(i => spec.Raw(s.Actual[i])).ToList(), keep.Select(i => s.Values[i]).ToList());
            WriteOutput(model, s, outPath, format, 0.5);
            return r;
        }

        /// <summary>時系列回帰の評価: 学習データの最後に評価データをつなぎ、予測時点ごとに過去の値から予測して誤差を測る。</summary>
        public static TimeRegressionEvalResult TimeRegression(LearningModel model, string evalPath, string outPath, FileFormat format, CancellationToken token)
        {
            RequireKind(model, ModelKind.TimeRegression);
            var table = Table.Read(evalPath);
            var ev = TimeSeries.Read(table, model.TimeColumn, model.TargetName);
            if (ev.Values.Count == 0)
            {
                var msg = "The evaluation data has no rows with a target value.";
                throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", model.TargetName));
            }
            var values = model.TailValues.Concat(ev.Values).ToList();
            var times = model.TailTimes.Concat(ev.Times).ToList();
            int start = model.TailValues.Count;
            var r = new TimeRegressionEvalResult
            {
                TargetName = model.TargetName,
                SeriesNames = new List<string> { model.TargetName },
                TimeUnitInterval = 1,
                TimeAtXisZero = string.IsNullOrEmpty(model.TimeColumn) ? "0" : ColumnAnalyzer.FromUnixTime(ev.Times[0]).ToString(TimeSeries.TimeFormat(model.TimeUnitId, true), CultureInfo.InvariantCulture),
            };
            var target = new Plots();
            for (int i = 0; i < ev.Values.Count; i++)
            {
                target.Add(i, ev.Values[i]);
            }
            r.TargetPlots.Add(new List<Plots> { target });
            var allA = new List<double>();
            var allP = new List<double>();
            var matrix = new List<List<double>>();
            var preds = new List<Plots>();
            var errs = new List<Plots>();
            var upper = new List<Plots>();
            var lower = new List<Plots>();
            var output = new Table(new[] { string.IsNullOrEmpty(model.TimeColumn) ? "RowNo" : model.TimeColumn, "Timing", model.TargetName, "Predicted" });
            for (int h = model.HorizonFrom; h <= model.HorizonTo; h++)
            {
                token.ThrowIfCancellationRequested();
                r.Timings.Add(h);
                var a = new List<double>();
                var p = new List<double>();
                var pl = new Plots();
                var el = new Plots();
                for (int g = start; g < values.Count; g++)
                {
                    int origin = g - h;
                    if (origin < model.Lags - 1)
                    {
                        continue;
                    }
                    double f = model.Forecast(values, origin, h);
                    a.Add(values[g]);
                    p.Add(f);
                    pl.Add(g - start, f);
                    el.Add(g - start, f - values[g]);
                    output.Rows.Add(new[]
                    {
                        TimeSeries.TimeText(model.TimeColumn, times[g]),
                        h.ToString(CultureInfo.InvariantCulture), values[g].ToString("R", CultureInfo.InvariantCulture), f.ToString("R", CultureInfo.InvariantCulture)
                    });
                }
                var part = new RegressionEvalResult();
                part.Compute(a, p);
                // 予測区間 (予測 ± 1.96 RMSE) とその中にある実際の値の割合 (カバー率)
                double band = 1.96 * part.Rmse;
                double coverage = a.Count > 0 ? (double)Enumerable.Range(0, a.Count).Count(i => Math.Abs(a[i] - p[i]) <= band) / a.Count : 0;
                matrix.Add(new List<double> { part.MedianAe, part.MedianAeRate, part.Mae, part.Rmse, part.R2, coverage });
                preds.Add(pl);
                errs.Add(el);
                var up = new Plots();
                var lo = new Plots();
                for (int i = 0; i < pl.X.Count; i++)
                {
                    up.Add(pl.X[i], pl.Y[i] + band);
                    lo.Add(pl.X[i], pl.Y[i] - band);
                }
                upper.Add(up);
                lower.Add(lo);
                allA.AddRange(a);
                allP.AddRange(p);
            }
            r.MetricMatrix.Add(matrix);
            r.PredictionPlots.Add(preds);
            r.ErrorPlots.Add(errs);
            r.PredictionUpper.Add(upper);
            r.PredictionLower.Add(lower);
            var sum = new RegressionEvalResult();
            sum.Compute(allA, allP);
            r.Rmse = sum.Rmse;
            r.Mae = sum.Mae;
            r.MedianAe = sum.MedianAe;
            r.MedianAeRate = sum.MedianAeRate;
            r.R2 = sum.R2;
            r.RowCount = sum.RowCount;
            r.DistPlots = sum.DistPlots;
            r.DistAxisMin = sum.DistAxisMin;
            r.DistAxisMax = sum.DistAxisMax;
            r.ErrorDistAxisNames = sum.ErrorDistAxisNames;
            r.ErrorDistAxisPlots = sum.ErrorDistAxisPlots;
            r.Errors = sum.Errors;
            r.ModelLevel = EvalResult.LevelOf(sum.MedianAeRate, 1, EvalResult.ErrorRateBounds);
            if (!string.IsNullOrEmpty(outPath))
            {
                output.Write(outPath, OutputFormat(outPath, format));
            }
            return r;
        }

        public static int ArgMax(double[] p)
        {
            int best = 0;
            for (int i = 1; i < p.Length; i++)
            {
                if (p[i] > p[best])
                {
                    best = i;
                }
            }
            return best;
        }

        public static void RequireKind(LearningModel model, ModelKind kind)
        {
            if (model == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No learning model is given.");
            }
            if (model.Kind != kind)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, $"The model is a {model.Kind} model, not {kind}.");
            }
        }

        /// <summary>出力ファイルの形式: 指定が無ければ拡張子から (TSV 以外は CSV)。</summary>
        public static FileFormat OutputFormat(string path, FileFormat format) =>
            format != FileFormat.Unknown ? format : (Table.FormatOf(path) == FileFormat.Tsv ? FileFormat.Tsv : FileFormat.Csv);

        /// <summary>評価データの各行に予測を足して書き出す。</summary>
        private static void WriteOutput(LearningModel model, Scored s, string outPath, FileFormat format, double thres)
        {
            if (string.IsNullOrEmpty(outPath))
            {
                return;
            }
            var header = s.Table.ColumnNames.ToList();
            var t = Predictor.OutputTable(model, header, s.Rows, s.X, 0, thres, true, rowModels: s.Models);
            t.Write(outPath, OutputFormat(outPath, format));
        }
    }
}
