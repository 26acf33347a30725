// Stand-in for the native SodaCore engine: the analyzer project's learning side (data split, checks, learning,
// evaluation, analysis, advice, prediction as async tasks; saving and loading of models and results; model-update comparers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace sodacore.Engine
{
    public partial class Project
    {
        /// <summary>学習データの割合。</summary>
        public const double TrainRatio = 0.8;

        /// <summary>データファイルを学習用 8 割・評価用 2 割に分け、一時フォルダに書く。結果はパス 2 つ (学習, 評価)。</summary>
        public ApiTask SplitDataSetAsync(string srcPath, FileFormat trainFormat, FileFormat evalFormat, bool shuffle)
        {
            return new ApiTask(t =>
            {
                var table = Table.Read(srcPath);
                if (table.RowCount < 2)
                {
                    throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, "Too few rows to split: " + table.RowCount);
                }
                var order = Enumerable.Range(0, table.RowCount).ToList();
                if (shuffle)
                {
                    var rnd = new Random(table.RowCount);
                    for (int i = order.Count - 1; i > 0; i--)
                    {
                        int j = rnd.Next(i + 1);
                        var tmp = order[i];
                        order[i] = order[j];
                        order[j] = tmp;
                    }
                }
                int nTrain = Math.Min(table.RowCount - 1, Math.Max(1, (int)Math.Round(table.RowCount * TrainRatio)));
                var dir = Path.Combine(Path.GetTempPath(), "sodacore-split-" + Guid.NewGuid().ToString("N"));
                var name = Path.GetFileNameWithoutExtension(srcPath);
                var train = new Table(table.ColumnNames);
                var eval = new Table(table.ColumnNames);
                for (int k = 0; k < order.Count; k++)
                {
                    t.Token.ThrowIfCancellationRequested();
                    (k < nTrain ? train : eval).Rows.Add(table.Rows[order[k]]);
                }
                var tf = trainFormat == FileFormat.Unknown ? Table.FormatOf(srcPath) : trainFormat;
                var ef = evalFormat == FileFormat.Unknown ? Table.FormatOf(srcPath) : evalFormat;
                var tp = Path.Combine(dir, name + "_train" + (tf == FileFormat.Tsv ? ".tsv" : ".csv"));
                var ep = Path.Combine(dir, name + "_eval" + (ef == FileFormat.Tsv ? ".tsv" : ".csv"));
                train.Write(tp, tf);
                eval.Write(ep, ef);
                return new List<string> { tp, ep };
            });
        }

        /// <summary>評価データが読めて、統計の目的変数と列がそろっているかを確かめる。</summary>
        public ApiTask CheckCorrectDataAvailabilityAsync(string evalPath, DataSetStats stats, int flags)
        {
            return new ApiTask(t =>
            {
                var names = new List<string>();
                if (stats != null)
                {
                    names.AddRange(stats.Columns.Where(c => c.Type != ColumnType.None).Select(c => c.Name));
                }
                var target = stats?.Target?.Name;
                CheckDataFileAvailability(evalPath, null, target, false);
                var table = Table.Read(evalPath);
                var missing = names.Where(n => table.IndexOf(n) < 0).ToList();
                if (missing.Count > 0)
                {
                    var msg = "Columns are not in the evaluation data: " + string.Join(", ", missing);
                    throw new EngineException(ResultCodes.E_DIFFERENT_COLUMN_COUNT, msg,
                        new ErrorInfo(ResultCodes.E_DIFFERENT_COLUMN_COUNT, msg).With("ColumnName", string.Join(", ", missing)));
                }
                if (!string.IsNullOrEmpty(target))
                {
                    int ti = table.IndexOf(target);
                    if (table.Rows.All(r => ColumnAnalyzer.IsMissing(r[ti])))
                    {
                        var msg = "The target column of the evaluation data has no values: " + target;
                        throw new EngineException(ResultCodes.E_INSUFFICIENTDATA, msg, new ErrorInfo(ResultCodes.E_INSUFFICIENTDATA, msg).With("ColumnName", target));
                    }
                }
                return null;
            });
        }

        public ApiTask LearningAsync(ModelKind kind, string trainPath, DataSetStats stats, LearningConfig config, int from, int to)
        {
            if (stats == null || stats.Target == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "No target column is given.");
            }
            return new ApiTask(t =>
            {
                switch (kind)
                {
                case ModelKind.Regression:
                    return Learner.TrainRegression(this, trainPath, stats, config, t.Token);
                case ModelKind.TimeRegression:
                    return Learner.TrainTimeRegression(this, trainPath, stats, from, to, config, t.Token);
                default:
                    return Learner.TrainClassify(this, trainPath, stats, config, t.Token);
                }
            });
        }

        /// <summary>評価。targetValue は 2 値分類の ROC の陽性の値。</summary>
        public ApiTask EvaluateAsync(ModelKind kind, LearningModel model, string evalPath, string outPath, FileFormat format, string targetValue)
        {
            return new ApiTask(t => Evaluate(kind, model, evalPath, outPath, format, targetValue, t.Token));
        }

        public EvalResult Evaluate(ModelKind kind, LearningModel model, string evalPath, string outPath, FileFormat format, string targetValue, System.Threading.CancellationToken token)
        {
            switch (kind)
            {
            case ModelKind.Classify:
                return Evaluator.Classify(model, evalPath, outPath, format, targetValue, token);
            case ModelKind.MultiClassify:
                return Evaluator.MultiClassify(model, evalPath, outPath, format, token);
            case ModelKind.Regression:
                return Evaluator.Regression(model, evalPath, outPath, format, token);
            default:
                return Evaluator.TimeRegression(model, evalPath, outPath, format, token);
            }
        }

        public ApiTask AnalyzeAsync(LearningModel model, string evalPath, string targetValue, long limit)
        {
            return new ApiTask(t => Analyzer.Analyze(model, evalPath, targetValue, limit, t.Token));
        }

        public ApiTask GenerateAdviceAsync(LearningModel model, string trainPath, string evalPath)
        {
            return new ApiTask(t => Analyzer.Advise(model, trainPath, evalPath, t.Token));
        }

        public ApiTask PredictAsync(LearningModel model, LearningModel oldModel, string inPath, string primaryColumn, FileFormat format,
            string validPath, string invalidPath, string skipPath, int outputConfig, double threshold, double oldThreshold,
            long limit, long reasonCount, bool withReason)
        {
            return new ApiTask(t =>
            {
                Predictor.Predict(this, model, oldModel, inPath, primaryColumn, format, validPath, invalidPath, skipPath, outputConfig,
                    threshold, oldThreshold, limit, reasonCount, withReason, t.Token);
                return null;
            });
        }

        /// <summary>評価結果の混同行列を CSV/TSV に書く。</summary>
        public void ExportConfusionMatrix(EvalResult result, FileFormat format, string path)
        {
            List<string> labels;
            List<List<double>> m;
            var r = result is ComparationResult c ? c.New : result;
            if (r is ClassifyEvalResult b)
            {
                labels = b.Labels;
                m = b.Default.Confusion;
            }
            else if (r is MultiClassifyEvalResult mc)
            {
                labels = mc.Labels;
                m = mc.Confusion;
            }
            else
            {
                throw new EngineException(ResultCodes.E_INVALIDPARAM, "The evaluation result has no confusion matrix.");
            }
            var t = new Table(new[] { string.Empty }.Concat(labels));
            for (int i = 0; i < labels.Count; i++)
            {
                t.Rows.Add(new[] { labels[i] }.Concat(m[i].Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))).ToArray());
            }
            t.Write(path, Evaluator.OutputFormat(path, format));
        }

        /// <summary>
        /// 影響度のまとめを順位の昇順で CSV/TSV に書く。filter: 1 陽性, 2 陰性, 3 両方。className があればそのクラス (多値分類) の特徴、
        /// seriesName があればその系列の最初の予測時点のまとめ。
        /// </summary>
        public void ExportAnalysisSummary(AnalysisResult result, FileFormat format, string path, int filter, string className, string seriesName)
        {
            var entries = result.Entries;
            int s = string.IsNullOrEmpty(seriesName) ? -1 : result.SeriesNames.IndexOf(seriesName);
            if (s >= 0 && s < result.SeriesEntries.Count && result.SeriesEntries[s].Count > 0)
            {
                entries = result.SeriesEntries[s][0];
            }
            var t = new Table(new[] { "Rank", "ColumnName", "Feature", "Score", "Occupancy" });
            int ci = string.IsNullOrEmpty(className) || entries.Count == 0 || entries[0].Classes.Count < 2 ? -1 : entries[0].Classes.IndexOf(className);
            // クラスを指定すれば、そのクラスの影響度の順に並べて順位を付ける
            var ordered = ci >= 0 ? entries.OrderByDescending(x => x.ClassScores[ci]).ThenBy(x => x.ColumnName, StringComparer.Ordinal).ToList() : entries.OrderBy(x => x.Rank).ToList();
            Func<FeatureScore, bool> wanted = f => ((filter & 1) != 0 && f.Score > 0) || ((filter & 2) != 0 && f.Score < 0);
            for (int r = 0; r < ordered.Count; r++)
            {
                var e = ordered[r];
                var items = new List<FeatureScore>();
                if (ci >= 0)
                {
                    items.AddRange(e.ClassFeatures[ci].Where(wanted));
                }
                else if (e.Classes.Count > 1)
                {
                    // 多値分類の全クラス: クラスごとの特徴 (陽性・陰性の一覧はない)
                    items.AddRange(e.ClassFeatures.SelectMany(cf => cf.Where(wanted)));
                }
                else
                {
                    if ((filter & 1) != 0) items.AddRange(e.Positive);
                    if ((filter & 2) != 0) items.AddRange(e.Negative);
                }
                foreach (var f in items)
                {
                    t.Rows.Add(new[]
                    {
                        (ci >= 0 ? r + 1 : e.Rank).ToString(System.Globalization.CultureInfo.InvariantCulture), e.ColumnName, f.Name,
                        f.Score.ToString("R", System.Globalization.CultureInfo.InvariantCulture), f.Occupancy.ToString("R", System.Globalization.CultureInfo.InvariantCulture)
                    });
                }
            }
            t.Write(path, Evaluator.OutputFormat(path, format));
        }
    }

    /// <summary>モデル更新: 新旧モデルを同じ評価データで評価して比べる。</summary>
    public class EvalComparer
    {
        public ComparationResult Result { get; private set; }

        private Table merged;
        private Table mergedWithReason;

        /// <summary>比べる。oldEval は旧モデルの評価結果 (2 値分類はそのしきい値で旧モデルの予測を数える)、targetValue は ROC の陽性の値。</summary>
        public ApiTask RunAsync(Project project, LearningModel newModel, LearningModel oldModel, EvalResult oldEval, string evalPath, string targetValue,
            long reasonCount, FileFormat format)
        {
            return new ApiTask(t =>
            {
                if (newModel == null || oldModel == null)
                {
                    throw new EngineException(ResultCodes.E_INVALIDPARAM, "Both the new and the old model are needed.");
                }
                var kind = newModel.Kind;
                var r = new ComparationResult { TargetName = newModel.TargetName };
                r.New = project.Evaluate(kind, newModel, evalPath, null, format, targetValue, t.Token);
                r.Old = oldModel.Kind == kind ? project.Evaluate(kind, oldModel, evalPath, null, format, targetValue, t.Token) : null;
                double oldThres = (oldEval is ComparationResult oc ? oc.New : oldEval) is ClassifyEvalResult ob ? ob.Default.Thres : 0.5;
                r.ModelLevel = r.New.ModelLevel;
                r.RowCount = r.New.RowCount;
                var sNew = Evaluator.Score(newModel, evalPath, t.Token);
                var sOld = Evaluator.Score(oldModel, evalPath, t.Token);
                int n = Math.Min(sNew.Rows.Count, sOld.Rows.Count);
                var cm = new List<List<double>> { new List<double> { 0, 0 }, new List<double> { 0, 0 } };
                for (int i = 0; i < n; i++)
                {
                    double eNew = Error(newModel, sNew, i, 0.5), eOld = Error(oldModel, sOld, i, oldThres);
                    double d = eOld - eNew;
                    if (d > 0) r.Improve.Add(i, d);
                    else if (d < 0) r.Worsen.Add(i, d);
                    if (newModel.IsClassification)
                    {
                        cm[eOld == 0 ? 0 : 1][eNew == 0 ? 0 : 1]++;
                    }
                }
                r.CorrectMatrix = cm;
                var all = r.Improve.Y.Concat(r.Worsen.Y).ToList();
                r.AxisMin = all.Count > 0 ? all.Min() : 0;
                r.AxisMax = all.Count > 0 ? all.Max() : 0;
                var header = sNew.Table.ColumnNames.ToList();
                var rows = sNew.Rows.Take(n).ToList();
                var idxOld = oldModel.MapColumns(sNew.Table);
                var oldXs = rows.Select(x => oldModel.Encode(x, idxOld)).ToList();
                merged = Predictor.OutputTable(newModel, header, rows, sNew.X.Take(n).ToList(), 0, 0.5, true, null, oldModel, oldXs, oldThres);
                mergedWithReason = Predictor.OutputTable(newModel, header, rows, sNew.X.Take(n).ToList(), Math.Max(1, reasonCount), 0.5, true, null, oldModel, oldXs, oldThres);
                r.MergedHeader = merged.ColumnNames.ToList();
                r.MergedRows = merged.Rows.ToList();
                Result = r;
                return r;
            });
        }

        /// <summary>行 i の誤差: 分類は外れなら 1 (2 値分類は陽性の確率が thres 以上なら陽性と予測), 回帰は絶対誤差。</summary>
        private static double Error(LearningModel m, Evaluator.Scored s, int i, double thres)
        {
            if (m.IsClassification)
            {
                var p = s.Probs[i];
                var pred = m.Kind == ModelKind.Classify ? (p[0] >= thres ? m.Classes[0] : m.Classes[1]) : m.Classes[Evaluator.ArgMax(p)];
                return pred == s.Actual[i] ? 0 : 1;
            }
            double a;
            return ColumnAnalyzer.TryNumber(s.Actual[i], out a) ? Math.Abs(s.Values[i] - a) : 0;
        }

        public void ExportMerged(string path, bool withReason)
        {
            var t = withReason ? mergedWithReason : merged;
            if (t == null)
            {
                throw new EngineException(ResultCodes.E_INVALIDSTATE, "The comparison has not been run.");
            }
            t.Write(path, Evaluator.OutputFormat(path, FileFormat.Unknown));
        }
    }

    /// <summary>モデル更新: 新旧モデルの影響度を並べる。</summary>
    public class AnalysisComparer
    {
        public AnalysisComparation Result { get; private set; }

        public ApiTask RunAsync(LearningModel newModel, LearningModel oldModel, string evalPath, string targetValue, long limit)
        {
            return new ApiTask(t =>
            {
                var r = new AnalysisComparation();
                r.New = Analyzer.Analyze(newModel, evalPath, targetValue, limit, t.Token);
                r.Old = oldModel == null ? null : Analyzer.Analyze(oldModel, evalPath, targetValue, limit, t.Token);
                r.Entries = r.New.Entries;
                r.SeriesNames = r.New.SeriesNames;
                r.Timings = r.New.Timings;
                r.SeriesEntries = r.New.SeriesEntries;
                Result = r;
                return r;
            });
        }
    }
}
