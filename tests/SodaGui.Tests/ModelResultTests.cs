using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// モデル結果のタブ (精度・影響度・設定詳細・比較) のモデルを、エンジンの代役で学習したモデルで確かめる。
    /// </summary>
    public class ModelResultTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sodagui-result-" + Guid.NewGuid().ToString("N"));

        public ModelResultTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, StringBuilder text)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
            return path;
        }

        /// <summary>x が 5 より大きければ Yes (7 行に 1 行は逆)。color は関係のない列。</summary>
        private static StringBuilder Binary(int from, int count)
        {
            var sb = new StringBuilder("x,color,y\n");
            var colors = new[] { "red", "blue", "green" };
            for (int i = from; i < from + count; i++)
            {
                double x = (i * 37 % 100) / 10.0;
                bool yes = (x > 5) != (i % 7 == 0);
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", x, colors[i % 3], yes ? "Yes" : "No");
            }
            return sb;
        }

        /// <summary>x の範囲で low / mid / high。</summary>
        private static StringBuilder Multi(int from, int count)
        {
            var sb = new StringBuilder("x,z,y\n");
            for (int i = from; i < from + count; i++)
            {
                double x = (i * 37 % 90) / 10.0;
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", x, i % 5, x < 3 ? "low" : x < 6 ? "mid" : "high");
            }
            return sb;
        }

        /// <summary>学習画面と同じ手順 (SodaCoreWrapperUtility) で学習・評価・分析したモデルを持つ Training。</summary>
        private Training TrainClassify(string name, string trainPath, string evalPath, string positive, PredictionType type)
        {
            // Training() reads Assembly.GetEntryAssembly(), which is null in the test runner's AppDomain; the models read only what is set here.
            var tm = (Training)FormatterServices.GetUninitializedObject(typeof(Training));
            typeof(Training).GetProperty(nameof(Training.Core)).SetValue(tm, new SodaCoreWrapperUtility());
            tm.PredictionType = type;
            tm.PredictionTargetName = "y";
            tm.PredictionTargetValue = positive ?? string.Empty;
            var core = tm.Core;
            core.PrepareOutputDirs(dir, name, out var learningPath, out var predictionPath);
            var columns = core.GetColumnListFromDataFile(trainPath);
            var config = core.DataAnalyzerProject.CreateLearningConfig((int)CVFoldConstants.NoCV, columns);
            core.DataSetStatistics = core.CalculateDataSetStatClassify(trainPath, columns, "y", config, null, positive);
            var async = (DataAnalyzerProjectAsyncWrapper)core.DataAnalyzerProject;
            core.LearningModelClassify = (LearningModelClassifyWrapper)async.LearningClassifyAsync(PathStringWrapper.FromString(trainPath), null, core.DataSetStatistics, config, null).GetModel();
            var evalOut = Path.Combine(learningPath, "eval_out.csv");
            if (type == PredictionType.BinaryClassification)
            {
                core.EvaluatorClassify(core.LearningModelClassify, evalPath, positive, evalOut, null, out var bin);
                core.ModelEvaluationResultWithGraphPlots = bin;
            }
            else
            {
                core.EvaluatorMultiClassify(core.LearningModelClassify, evalPath, evalOut, null, out var mlt);
                core.ModelEvaluationResultMultiClassify = mlt;
            }
            core.AnalyzeClassify(core.LearningModelClassify, evalPath, positive, out var analysis, null);
            core.AnalysisResult = analysis;
            return tm;
        }

        private Training TrainBinary(string name, int trainRows)
        {
            return TrainClassify(name, Write(name + "_train.csv", Binary(0, trainRows)), Write(name + "_eval.csv", Binary(1000, 70)), "Yes", PredictionType.BinaryClassification);
        }

        /// <summary>評価出力ファイルの (実際, 予測) の組を数える。</summary>
        private static int Count(string evalOut, string actual, string predicted)
        {
            var lines = File.ReadAllLines(evalOut).Select(l => l.Split(',')).ToList();
            int p = Array.IndexOf(lines[0], "Predicted_y"), a = Array.IndexOf(lines[0], "y");
            return lines.Skip(1).Count(r => r[a] == actual && r[p] == predicted);
        }

        // ---- job 11: model accuracy ----

        [Fact]
        public void AccuracyDetail_DefaultThresholdGivesTheModelsOwnMetrics()
        {
            var tm = TrainBinary("acc", 200);
            var model = new ModelAccuracyDetailBinModel();

            var thresholds = model.GetThresList(tm, out int defaultIndex);

            var eval = tm.Core.ModelEvaluationResultWithGraphPlots;
            Assert.InRange(defaultIndex, 0, thresholds.Count - 1);
            Assert.Equal(model.GetThres(tm), thresholds[defaultIndex].GetThres());
            Assert.Equal(eval.GetAccuracy(), model.GetMetricsValue(thresholds[defaultIndex], EvaluationType.Accuracy), 10);
            Assert.Equal(eval.GetPrecision(), model.GetMetricsValue(thresholds[defaultIndex], EvaluationType.Precision), 10);
            Assert.Equal(eval.GetRecall(), model.GetMetricsValue(thresholds[defaultIndex], EvaluationType.Recall), 10);
        }

        [Fact]
        public void ConfusionMatrix_CountsAgreeWithTheEvaluationOutput()
        {
            var tm = TrainBinary("cm", 200);
            var model = new ModelAccuracyDetailBinModel();
            var emi = model.GetThresList(tm, out int defaultIndex)[defaultIndex];

            // 行は実際の値、列は予測 (陽性 Yes が先)
            var m = emi.GetConfusionMatrix().Get2DList();

            var evalOut = Directory.GetFiles(dir, "eval_out.csv", SearchOption.AllDirectories).Single(f => f.Contains(Path.DirectorySeparatorChar + "cm" + Path.DirectorySeparatorChar));
            double tp = Count(evalOut, "Yes", "Yes"), fn = Count(evalOut, "Yes", "No"), fp = Count(evalOut, "No", "Yes"), tn = Count(evalOut, "No", "No");
            Assert.Equal(70, tp + fn + fp + tn);
            Assert.Equal(new[] { tp, fn, fp, tn }, new[] { m[0][0], m[0][1], m[1][0], m[1][1] });
            Assert.Equal((tp + tn) / 70, model.GetMetricsValue(emi, EvaluationType.Accuracy), 10);
            Assert.Equal(tp / (tp + fp), model.GetMetricsValue(emi, EvaluationType.Precision), 10);
            Assert.Equal(tp / (tp + fn), model.GetMetricsValue(emi, EvaluationType.Recall), 10);
        }

        [Fact]
        public void RaisingTheThreshold_MovesRowsFromPredictedPositiveToNegative()
        {
            var tm = TrainBinary("thr", 200);
            var model = new ModelAccuracyDetailBinModel();
            var thresholds = model.GetThresList(tm, out _).OrderBy(e => e.GetThres()).ToList();
            Assert.True(thresholds.Count > 2);

            var predictedPositive = thresholds.Select(emi =>
            {
                var m = emi.GetConfusionMatrix().Get2DList();
                Assert.Equal(70, m.SelectMany(r => r).Sum());
                return m[0][0] + m[1][0];
            }).ToList();

            for (int i = 1; i < predictedPositive.Count; i++)
            {
                Assert.True(predictedPositive[i] <= predictedPositive[i - 1]);
            }
            Assert.True(predictedPositive.First() > predictedPositive.Last());
        }

        [Fact]
        public void AccuracyCsvExport_WritesTheMultiClassConfusionMatrix()
        {
            var tm = TrainClassify("mlt", Write("mlt_train.csv", Multi(0, 180)), Write("mlt_eval.csv", Multi(500, 60)), null, PredictionType.MultiClassification);
            var path = Path.Combine(dir, "confusion.csv");

            Assert.True(new ModelAccuracyDetailMltModel().ExportConfusionMatrix(tm, path));

            var matrix = tm.Core.ModelEvaluationResultMultiClassify.GetConfusionMatrix().Get2DList();
            var numbers = File.ReadAllLines(path).Skip(1).Select(l => l.Split(',').Skip(1).Select(v => double.Parse(v.Trim('"'), CultureInfo.InvariantCulture)).ToList()).ToList();
            Assert.Equal(matrix.Count, numbers.Count);
            Assert.Equal(matrix.SelectMany(r => r), numbers.SelectMany(r => r));
            Assert.Equal(60, numbers.SelectMany(r => r).Sum());
        }

        // ---- job 12: influence ----

        [Fact]
        public void Influence_RanksTheDecidingColumnAboveTheUnrelatedOne()
        {
            var tm = TrainBinary("inf", 200);

            var effectiveness = new InfluenceManager().GetEffectiveness(tm, string.Empty, 0);

            var x = effectiveness.Single(e => e.Name == "x");
            var color = effectiveness.Single(e => e.Name == "color");
            Assert.True(x.Score > color.Score);
            Assert.True(x.Rank < color.Rank);
        }

        // ---- job 14: setting detail ----

        [Fact]
        public void SettingDetail_TargetValuesShowTheirShareAndPickYes()
        {
            var tm = TrainBinary("set", 140);
            var target = tm.Core.DataSetStatistics.GetColumnList();
            ColumnWrapper column = null;
            for (int i = 0; i < target.GetSize(); i++)
            {
                if (target.GetAt(i).GetColumnName().GetStr() == "y")
                {
                    column = target.GetAt(i);
                }
            }

            var items = new ModelSettingDetailModel().GetPredictionValueBinary(new TrainingData(column), out var log);

            var rows = File.ReadAllLines(Path.Combine(dir, "set_train.csv")).Skip(1).ToList();
            double yesShare = 100.0 * rows.Count(l => l.EndsWith(",Yes")) / rows.Count;
            Assert.Equal(new[] { "No", "Yes" }, items.Select(i => i.Value).ToArray());
            Assert.True(items.Single(i => (string)i.Value == "Yes").IsChecked);
            Assert.Contains(SodaGui.Utility.ValueUtility.PredaValueToString(yesShare), items[1].Text);

            // 学習データの情報: ファイルサイズは単位付き
            Assert.Equal(string.Format(SodaGui.Properties.Resources.IDS_ModelSetting_FileInfoFormat, 10.1.ToString("0.0") + "KB", "3", "1,200"),
                new ModelSettingDetailModel().GetDataFileInfo(10301, 3, 1200));
        }
    }
}
