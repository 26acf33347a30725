using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>予測 (ジョブ 16) と予測結果の保存・予測履歴 (ジョブ 17)。</summary>
    public class PredictionTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sodagui-predict-" + Guid.NewGuid().ToString("N"));
        private readonly Training training;
        private readonly PredictionProgressModel model = new PredictionProgressModel();
        private Project owner;

        public PredictionTests()
        {
            Directory.CreateDirectory(dir);
            training = TrainBinaryModel();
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

        /// <summary>x が 5 より大きければ yes。id は行の識別子、color は関係のない列。</summary>
        private static StringBuilder Rows(int from, int count, bool withTarget = true, bool withX = true)
        {
            var sb = new StringBuilder("id," + (withX ? "x," : string.Empty) + "color" + (withTarget ? ",y" : string.Empty) + "\n");
            var colors = new[] { "red", "blue", "green" };
            for (int i = from; i < from + count; i++)
            {
                double x = (i * 37 % 100) / 10.0;
                sb.Append("r" + i);
                if (withX)
                {
                    sb.Append(",").Append(x.ToString(CultureInfo.InvariantCulture));
                }
                sb.Append(",").Append(colors[i % 3]);
                if (withTarget)
                {
                    sb.Append(",").Append(x > 5 ? "yes" : "no");
                }
                sb.Append("\n");
            }
            return sb;
        }

        /// <summary>スタンドインのエンジンで 2 値分類モデルを学習・評価し、Training に持たせる。</summary>
        private Training TrainBinaryModel()
        {
            owner = new Project { ProjectPath = dir };
            var trainPath = Write("train.csv", Rows(0, 150));
            var tm = new Training(owner);
            Assert.True(tm.Create(owner, "model", string.Empty, trainPath));
            tm.PredictionType = PredictionType.BinaryClassification;
            tm.PredictionTargetName = "y";
            tm.PredictionTargetValue = "yes";
            var train = PathStringWrapper.FromString(trainPath);
            var project = (DataAnalyzerProjectAsyncWrapper)tm.Core.DataAnalyzerProject;
            var columns = project.GetColumnListFromDataFile(train);
            var config = project.CreateLearningConfig((int)CVFoldConstants.NoCV, columns);
            DataSetStatisticsWrapper stats;
            using (var ctx = project.CreateCalcStatContext())
            {
                ctx.SetModelType((int)LearnModelType.kType_Classify);
                ctx.SetCalcConfig(columns, config);
                ctx.SetDataSetPath(train);
                ctx.SetTargetColumnInfo(CoreStringWrapper.FromString("y"), CoreStringWrapper.FromString("yes"));
                stats = ctx.CalculateStatisticsAsync(null).GetStatistics();
            }
            tm.Core.DataSetStatistics = stats;
            tm.Core.LearningModelClassify = (LearningModelClassifyWrapper)project.LearningClassifyAsync(train, null, stats, config, null).GetModel();

            ModelEvaluationResultWithGraphPlotsWrapper evalRet;
            tm.Core.EvaluatorClassify(tm.Core.LearningModelClassify, Write("eval.csv", Rows(1000, 40)), "yes",
                Path.Combine(tm.TrainingPath, "eval_out.csv"), null, out evalRet);
            tm.Core.ModelEvaluationResultWithGraphPlots = evalRet;
            return tm;
        }

        private Prediction NewPrediction(string inputPath, bool withReasons, bool addOriginal, string primaryColumn)
        {
            var now = DateTime.Now;
            return new Prediction(now)
            {
                IsAutoCreatePredictionFile = false,
                IsLabelOut = false,
                IsAddOriginalData = addOriginal,
                IsAddPredictionReasons = withReasons,
                IsOmitID = string.IsNullOrEmpty(primaryColumn),
                PrimaryColumnName = primaryColumn,
                PredictionDataPath = inputPath,
                InputPredictionDataPath = inputPath,
                Date = now,
                Threshold = 0.5,
            };
        }

        private string[][] Predict(Prediction p, string outputPath)
        {
            var progress = 0.0;
            using (var tokenSrc = new OperationTokenSource())
            {
                var result = model.PredictionEx(training, p, outputPath, tokenSrc, (v, s) => progress = v, false).Result;
                Assert.Null(result.Item1);
            }
            Assert.Equal(100.0, progress);
            return File.ReadAllLines(outputPath).Select(l => l.Split(',')).ToArray();
        }

        [Fact]
        public void PredictionEx_WritesAPredictionForEachInputRow()
        {
            var input = Write("new.csv", Rows(500, 25, withTarget: false));
            var output = Path.Combine(dir, "result.csv");

            var lines = Predict(NewPrediction(input, false, false, string.Empty), output);

            int pred = Array.IndexOf(lines[0], "Predicted_y");
            Assert.True(pred >= 0);
            Assert.Equal(25, lines.Length - 1);
            // x > 5 の行が yes になる (学習データの規則どおり)
            var expected = Enumerable.Range(500, 25).Select(i => (i * 37 % 100) / 10.0 > 5 ? "yes" : "no").ToArray();
            var correct = lines.Skip(1).Select(r => r[pred]).Zip(expected, (a, b) => a == b).Count(ok => ok);
            Assert.InRange(correct, 23, 25);
        }

        [Fact]
        public void ChosenExtraColumns_AreWrittenWithTheirRowValues()
        {
            var input = Write("new.csv", Rows(500, 10, withTarget: false));
            var plain = Predict(NewPrediction(input, false, false, string.Empty), Path.Combine(dir, "plain.csv"));
            var extra = Predict(NewPrediction(input, false, true, "id"), Path.Combine(dir, "extra.csv"));

            Assert.DoesNotContain("id", plain[0]);
            Assert.DoesNotContain("color", plain[0]);
            Assert.Equal("id", extra[0][0]);
            Assert.Contains("x", extra[0]);
            Assert.Contains("color", extra[0]);
            int color = Array.IndexOf(extra[0], "color");
            var inputRows = File.ReadAllLines(input).Skip(1).Select(l => l.Split(',')).ToArray();
            Assert.Equal(inputRows.Select(r => r[0]), extra.Skip(1).Select(r => r[0]));
            Assert.Equal(inputRows.Select(r => r[2]), extra.Skip(1).Select(r => r[color]));
        }

        [Fact]
        public void Reasons_AreWrittenOnlyWhenAsked()
        {
            var input = Write("new.csv", Rows(500, 10, withTarget: false));
            var without = Predict(NewPrediction(input, false, false, string.Empty), Path.Combine(dir, "without.csv"));
            var with = Predict(NewPrediction(input, true, false, string.Empty), Path.Combine(dir, "with.csv"));

            Assert.DoesNotContain(without[0], h => h.StartsWith("Reason"));
            int reason = Array.IndexOf(with[0], "Reason1");
            Assert.True(reason >= 0);
            Assert.All(with.Skip(1), r => Assert.StartsWith("x=", r[reason]));
        }

        [Fact]
        public void FileMissingAModelColumn_IsRefused()
        {
            var input = Write("no_x.csv", Rows(500, 10, withTarget: false, withX: false));
            var output = Path.Combine(dir, "refused.csv");

            using (var tokenSrc = new OperationTokenSource())
            {
                var ex = Assert.Throws<AggregateException>(() =>
                    model.PredictionEx(training, NewPrediction(input, false, false, string.Empty), output, tokenSrc, (v, s) => { }, false).Wait());
                var core = Assert.IsType<SodaCoreException>(ex.InnerException);
                Assert.Equal((int)SodaResult.SODA_E_COLUMN_NOT_FOUND, core.ErrorCode);
            }
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void ExportedResult_IsListedInPredictionHistory()
        {
            var input = Write("april.csv", Rows(500, 10, withTarget: false));
            var p = NewPrediction(input, false, false, string.Empty);
            Predict(p, model.GetPredictionCacheFilePath(training));
            var exported = Path.Combine(dir, "exported.csv");

            Assert.True(model.ExportPredictionResultFile(training, p, exported));

            Assert.Equal(File.ReadAllText(model.GetPredictionCacheFilePath(training)), File.ReadAllText(exported));
            // 保存された履歴を読み直すと、予測履歴画面が並べる予測にこの実行がある
            var reloaded = Training.LoadTraining(owner, training.TrainingPath);
            var run = Assert.Single(reloaded.Predictions);
            Assert.Equal("april.csv", FileUtility.GetFileName(run.InputPredictionDataPath));
            Assert.Equal(exported, run.FilePath);
        }
    }
}
