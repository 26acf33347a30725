// Stand-in for the native SodaCore engine: feature influence analysis (from each feature's contribution, weight times
// value, on the evaluation rows) and advice from the data the model saw (too few rows, class imbalance, missing values,
// weak model). Results are saved as small JSON files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

namespace sodacore.Engine
{
    /// <summary>特徴 (列の値や値の範囲) 1 つの影響度。</summary>
    [DataContract]
    public class FeatureScore
    {
        [DataMember] public string Name { get; set; }

        [DataMember] public int Rank { get; set; }

        [DataMember] public double Score { get; set; }

        /// <summary>その特徴に当たる行の割合。</summary>
        [DataMember] public double Occupancy { get; set; }

        [DataMember] public double Lower { get; set; }

        [DataMember] public double Upper { get; set; }

        [DataMember] public bool IsRange { get; set; }
    }

    /// <summary>列 1 つの影響度のまとめ。</summary>
    [DataContract]
    public class ResultEntry
    {
        [DataMember] public string ColumnName { get; set; }

        [DataMember] public int Rank { get; set; }

        [DataMember] public double PositiveScore { get; set; }

        [DataMember] public double NegativeScore { get; set; }

        /// <summary>寄与の絶対値の平均。</summary>
        [DataMember] public double TotalScore { get; set; }

        [DataMember] public List<FeatureScore> Positive { get; set; } = new List<FeatureScore>();

        [DataMember] public List<FeatureScore> Negative { get; set; } = new List<FeatureScore>();

        [DataMember] public List<string> Classes { get; set; } = new List<string>();

        [DataMember] public List<double> ClassScores { get; set; } = new List<double>();

        [DataMember] public List<List<FeatureScore>> ClassFeatures { get; set; } = new List<List<FeatureScore>>();
    }

    /// <summary>影響度分析の結果。時系列では系列・予測時点ごとのまとめも持つ。</summary>
    [DataContract]
    [KnownType(typeof(AnalysisComparation))]
    public class AnalysisResult
    {
        [DataMember] public List<ResultEntry> Entries { get; set; } = new List<ResultEntry>();

        [DataMember] public List<string> SeriesNames { get; set; } = new List<string>();

        [DataMember] public List<int> Timings { get; set; } = new List<int>();

        /// <summary>[系列][予測時点]。</summary>
        [DataMember] public List<List<List<ResultEntry>>> SeriesEntries { get; set; } = new List<List<List<ResultEntry>>>();

        public void Save(string path) => Json.Save<AnalysisResult>(path, this);

        public static AnalysisResult Load(string path) => Json.Load<AnalysisResult>(path);
    }

    /// <summary>モデル更新で新旧モデルの影響度を並べた結果。</summary>
    [DataContract]
    public class AnalysisComparation : AnalysisResult
    {
        [DataMember] public AnalysisResult New { get; set; }

        [DataMember] public AnalysisResult Old { get; set; }
    }

    /// <summary>
    /// アドバイス: 点数と、気づいたことの一覧。点数は GUI の読む 3 段 (ModelAccuracyModelBase.GetAdviceScoreComment):
    /// 0 直すところなし, 1 直すところが多い (減点 40 以上), 2 直すところが少しある。
    /// </summary>
    public class AdviceResult
    {
        public double Score { get; set; }

        public List<string> Messages { get; } = new List<string>();
    }

    public static class Analyzer
    {
        /// <summary>評価データでの各列の影響度。limit が正ならその行数まで使う。2 値分類は targetValue のクラスへの影響度 (既定はモデルの陽性)。</summary>
        public static AnalysisResult Analyze(LearningModel model, string evalPath, string targetValue, long limit, CancellationToken token)
        {
            if (model == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No learning model is given.");
            }
            var r = new AnalysisResult();
            if (model.Kind == ModelKind.TimeRegression)
            {
                var table = Table.Read(evalPath);
                var s = TimeSeries.Read(table, model.TimeColumn, model.TargetName);
                var values = model.TailValues.Concat(s.Values).ToList();
                var xs = Enumerable.Range(model.Lags - 1, Math.Max(0, values.Count - model.Lags + 1)).Select(i => model.LagVector(values, i)).ToList();
                var raws = xs.Select(x => model.Features.Select((f, j) => (x[1 + j] * model.TargetScale + model.TargetMean).ToString("R", CultureInfo.InvariantCulture)).ToArray()).ToList();
                r.SeriesNames.Add(model.TargetName);
                var perTiming = new List<List<ResultEntry>>();
                for (int h = model.HorizonFrom; h <= model.HorizonTo; h++)
                {
                    token.ThrowIfCancellationRequested();
                    r.Timings.Add(h);
                    perTiming.Add(Entries(model, raws, xs, new[] { h - model.HorizonFrom }, null));
                }
                r.SeriesEntries.Add(perTiming);
                r.Entries = perTiming.Count > 0 ? perTiming[0] : new List<ResultEntry>();
                return r;
            }
            var sc = Evaluator.Score(model, evalPath, token, false);
            var rows = sc.Rows;
            var x2 = sc.X;
            if (limit > 0 && rows.Count > limit)
            {
                rows = rows.Take((int)limit).ToList();
                x2 = x2.Take((int)limit).ToList();
            }
            var idx = model.MapColumns(sc.Table);
            var raw = rows.Select(row => idx.Select(i => row[i]).ToArray()).ToList();
            if (model.Kind == ModelKind.MultiClassify)
            {
                r.Entries = Entries(model, raw, x2, Enumerable.Range(0, model.Classes.Count).ToArray(), model.Classes);
            }
            else
            {
                int pi = model.Kind == ModelKind.Classify && model.Classes.IndexOf(targetValue?.Trim()) == 1 ? 1 : 0;
                r.Entries = Entries(model, raw, x2, new[] { 0 }, model.Kind == ModelKind.Classify ? new List<string> { model.Classes[pi] } : null, pi == 1 ? -1 : 1);
            }
            return r;
        }

        /// <summary>列ごとのまとめ。raw[i][j] は行 i の特徴 j の値。outputs の出力それぞれへの寄与 (sign -1 なら 2 値分類の陰性への寄与) を見る。</summary>
        private static List<ResultEntry> Entries(LearningModel model, List<string[]> raw, List<double[]> xs, int[] outputs, List<string> classes, double sign = 1)
        {
            var list = new List<ResultEntry>();
            var contrib = outputs.Select(k => xs.Select(x => model.Contributions(x, k).Select(c => sign * c).ToArray()).ToList()).ToList();
            for (int j = 0; j < model.Features.Count; j++)
            {
                var f = model.Features[j];
                var e = new ResultEntry { ColumnName = f.Name };
                // 多値分類の列は陽性・陰性の一覧と点数を持たない (クラスごとの一覧だけ)
                var items = model.Kind == ModelKind.MultiClassify ? new List<FeatureScore>() : Items(f, raw.Select(r => r[j]).ToList(), contrib[0].Select(c => c[j]).ToList());
                e.Positive = items.Where(i => i.Score > 0).OrderByDescending(i => i.Score).ToList();
                e.Negative = items.Where(i => i.Score < 0).OrderBy(i => i.Score).ToList();
                Rank(e.Positive);
                Rank(e.Negative);
                e.PositiveScore = e.Positive.Count > 0 ? e.Positive[0].Score : 0;
                e.NegativeScore = e.Negative.Count > 0 ? -e.Negative[0].Score : 0;
                e.TotalScore = contrib.Average(ck => ck.Count > 0 ? ck.Average(c => Math.Abs(c[j])) : 0);
                if (classes != null)
                {
                    for (int k = 0; k < classes.Count; k++)
                    {
                        e.Classes.Add(classes[k]);
                        var ck = contrib[Math.Min(k, contrib.Count - 1)];
                        e.ClassScores.Add(ck.Count > 0 ? ck.Average(c => Math.Abs(c[j])) : 0);
                        var ci = Items(f, raw.Select(r => r[j]).ToList(), ck.Select(c => c[j]).ToList()).OrderByDescending(i => i.Score).ToList();
                        Rank(ci);
                        e.ClassFeatures.Add(ci);
                    }
                }
                list.Add(e);
            }
            var ordered = list.OrderByDescending(e => e.TotalScore).ThenBy(e => e.ColumnName, StringComparer.Ordinal).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                ordered[i].Rank = i + 1;
            }
            return ordered;
        }

        private static void Rank(List<FeatureScore> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Rank = i + 1;
            }
        }

        /// <summary>列の値 (カテゴリ) または値の範囲 (数値の四分位) ごとの寄与の平均。</summary>
        private static List<FeatureScore> Items(FeatureSpec f, List<string> values, List<double> contrib)
        {
            int n = values.Count;
            var items = new List<FeatureScore>();
            if (n == 0)
            {
                return items;
            }
            if (f.IsCategory)
            {
                foreach (var g in Enumerable.Range(0, n).GroupBy(i => (values[i] ?? string.Empty).Trim()))
                {
                    items.Add(new FeatureScore
                    {
                        Name = g.Key,
                        Score = g.Average(i => contrib[i]),
                        Occupancy = g.Count() / (double)n,
                    });
                }
                return items;
            }
            var num = Enumerable.Range(0, n).Select(i => new { i, v = f.Raw(values[i]) }).Where(p => !double.IsNaN(p.v)).OrderBy(p => p.v).ToList();
            if (num.Count == 0)
            {
                return items;
            }
            int bins = Math.Min(4, num.Count);
            for (int b = 0; b < bins; b++)
            {
                var part = num.Skip(num.Count * b / bins).Take(num.Count * (b + 1) / bins - num.Count * b / bins).ToList();
                if (part.Count == 0)
                {
                    continue;
                }
                double lo = part.First().v, hi = part.Last().v;
                items.Add(new FeatureScore
                {
                    Name = string.Format(CultureInfo.InvariantCulture, "{0:G6}-{1:G6}", lo, hi),
                    Score = part.Average(p => contrib[p.i]),
                    Occupancy = part.Count / (double)n,
                    Lower = lo,
                    Upper = hi,
                    IsRange = true,
                });
            }
            return items;
        }

        /// <summary>アドバイス: 学習データの件数, クラスの偏り, 欠損の多さ, 評価データでの当たり具合から点数を付ける。</summary>
        public static AdviceResult Advise(LearningModel model, string trainPath, string evalPath, CancellationToken token)
        {
            if (model == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No learning model is given.");
            }
            var a = new AdviceResult();
            int penalty = 0;
            int rows = model.TrainRowCount;
            if (rows < 50)
            {
                penalty += 40;
                a.Messages.Add($"Too few rows for learning: {rows}.");
            }
            else if (rows < 300)
            {
                penalty += 20;
                a.Messages.Add($"Few rows for learning: {rows}.");
            }
            if (model.IsClassification && model.ClassCounts.Count > 0)
            {
                double min = model.ClassCounts.Min(), total = model.ClassCounts.Sum();
                if (total > 0 && min / total < 0.1)
                {
                    penalty += 20;
                    a.Messages.Add(string.Format(CultureInfo.InvariantCulture, "The classes are imbalanced: the smallest class has {0:P0} of the rows.", min / total));
                }
            }
            if (!string.IsNullOrEmpty(trainPath) && model.Kind != ModelKind.TimeRegression)
            {
                var t = Table.Read(trainPath);
                var cells = model.Features.Select(f => t.IndexOf(f.Name)).Where(i => i >= 0).ToList();
                long all = (long)cells.Count * t.RowCount;
                long missing = cells.Sum(i => (long)t.Rows.Count(r => ColumnAnalyzer.IsMissing(r[i])));
                if (all > 0 && missing / (double)all > 0.2)
                {
                    penalty += 15;
                    a.Messages.Add(string.Format(CultureInfo.InvariantCulture, "Many values are missing: {0:P0}.", missing / (double)all));
                }
            }
            token.ThrowIfCancellationRequested();
            if (!string.IsNullOrEmpty(evalPath))
            {
                double quality;
                switch (model.Kind)
                {
                case ModelKind.Classify:
                    quality = Evaluator.Classify(model, evalPath, null, FileFormat.Unknown, null, token).Auc;
                    break;
                case ModelKind.MultiClassify:
                    quality = Evaluator.MultiClassify(model, evalPath, null, FileFormat.Unknown, token).Accuracy;
                    break;
                case ModelKind.Regression:
                    quality = Evaluator.Regression(model, evalPath, null, FileFormat.Unknown, token).R2;
                    break;
                default:
                    quality = Evaluator.TimeRegression(model, evalPath, null, FileFormat.Unknown, token).R2;
                    break;
                }
                if (quality < 0.7)
                {
                    penalty += 20;
                    a.Messages.Add(string.Format(CultureInfo.InvariantCulture, "The model is weak on the evaluation data: {0:0.###}.", quality));
                }
            }
            a.Score = penalty == 0 ? 0 : penalty >= 40 ? 1 : 2;
            return a;
        }
    }
}

namespace sodacore.Engine
{
    /// <summary>各列と目的変数との相関を計算し、確定したときに列の統計に入れる。</summary>
    public class CorrelationContext
    {
        private readonly Dictionary<string, double> coefs = new Dictionary<string, double>();

        public void Calculate(Column target, ColumnList list)
        {
            if (target == null || list == null || string.IsNullOrEmpty(list.SourcePath))
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No target column or data file is given.");
            }
            var table = Table.Read(list.SourcePath);
            int ti = table.IndexOf(target.Name);
            if (ti < 0)
            {
                var msg = "The target column is not in the data file: " + target.Name;
                throw new EngineException(ResultCodes.E_COLUMN_NOT_FOUND, msg, new ErrorInfo(ResultCodes.E_COLUMN_NOT_FOUND, msg).With("ColumnName", target.Name));
            }
            var y = ColumnAnalyzer.EncodeTarget(table.ColumnValues(ti), target);
            coefs.Clear();
            foreach (var c in list.Columns)
            {
                int ci = table.IndexOf(c.Name);
                if (ci >= 0)
                {
                    coefs[c.Name] = ci == ti ? 1.0 : ColumnAnalyzer.Pearson(ColumnAnalyzer.Encode(table.ColumnValues(ci), c.Type, y), y);
                }
            }
        }

        public void Commit(ColumnList list)
        {
            foreach (var c in list.Columns)
            {
                double r;
                if (c.Stats != null && coefs.TryGetValue(c.Name, out r))
                {
                    c.Stats.CorrelationCoef = r;
                    c.Stats.CorrelationScore = Math.Abs(r);
                }
            }
        }
    }
}
