using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SodaCoreWrapper;
using Xunit;

namespace SodaGui.Tests
{
    public class LearningTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sodagui-learn-" + Guid.NewGuid().ToString("N"));
        private readonly SodaClassFactoryWrapper factory = new SodaClassFactoryWrapper();
        private readonly DataAnalyzerProjectAsyncWrapper project;

        public LearningTests()
        {
            Directory.CreateDirectory(dir);
            project = (DataAnalyzerProjectAsyncWrapper)factory.CreateObject(typeof(DataAnalyzerProjectWrapper));
        }

        public void Dispose()
        {
            project.Dispose();
            factory.Dispose();
            Directory.Delete(dir, true);
        }

        private PathStringWrapper Write(string name, StringBuilder text)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
            return PathStringWrapper.FromString(path);
        }

        private PathStringWrapper Out(string name) => PathStringWrapper.FromString(Path.Combine(dir, name));

        /// <summary>GUI と同じ手順で統計を計算する。</summary>
        private DataSetStatisticsWrapper Statistics(PathStringWrapper train, string target, string targetValue, LearnModelType type, out LearningConfigInfoWrapper config)
        {
            var columns = project.GetColumnListFromDataFile(train);
            config = project.CreateLearningConfig((int)CVFoldConstants.NoCV, columns);
            using (var ctx = project.CreateCalcStatContext())
            {
                ctx.SetModelType((int)type);
                ctx.SetCalcConfig(columns, config);
                ctx.SetDataSetPath(train);
                ctx.SetTargetColumnInfo(CoreStringWrapper.FromString(target), CoreStringWrapper.FromString(targetValue));
                return ctx.CalculateStatisticsAsync(null).GetStatistics();
            }
        }

        /// <summary>x が 5 より大きければ yes。color は関係のない列。</summary>
        private static StringBuilder Separable(int from, int count)
        {
            var sb = new StringBuilder("x,color,y\n");
            var colors = new[] { "red", "blue", "green" };
            for (int i = from; i < from + count; i++)
            {
                double x = (i * 37 % 100) / 10.0;
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", x, colors[i % 3], x > 5 ? "yes" : "no");
            }
            return sb;
        }

        private LearningModelWrapper Train(PathStringWrapper train, string target, LearnModelType type)
        {
            LearningConfigInfoWrapper config;
            var stats = Statistics(train, target, "yes", type, out config);
            var task = type == LearnModelType.kType_Regression
                ? project.LearningRegressionAsync(train, null, stats, config, null)
                : project.LearningClassifyAsync(train, null, stats, config, null);
            return task.GetModel();
        }

        [Fact]
        public void Classify_SeparableData_BeatsChanceAndMetricsAgreeWithCount()
        {
            var train = Write("train.csv", Separable(0, 200));
            var eval = Write("eval.csv", Separable(1000, 60));
            var model = (LearningModelClassifyWrapper)Train(train, "y", LearnModelType.kType_Classify);
            var outPath = Out("eval_out.csv");

            var task = project.EvaluatorClassifyAsync(model, eval, CoreStringWrapper.FromString("yes"), outPath,
                PredictionConfigConstants.EvalRetDefault, OutputFileFormat.CSV, null);
            var result = (ModelEvaluationResultWithGraphPlotsWrapper)task.GetEvalResult();

            Assert.InRange(result.GetAccuracy(), 0.9, 1.0);
            Assert.InRange(result.GetAuc(), 0.9, 1.0);

            // 出力ファイルの予測と実際の値を数える
            var lines = File.ReadAllLines(outPath.GetStr()).Select(l => l.Split(',')).ToList();
            int pred = Array.IndexOf(lines[0], "Predicted_y"), actual = Array.IndexOf(lines[0], "y");
            var rows = lines.Skip(1).ToList();
            double tp = rows.Count(r => r[pred] == "yes" && r[actual] == "yes");
            double fp = rows.Count(r => r[pred] == "yes" && r[actual] == "no");
            double fn = rows.Count(r => r[pred] == "no" && r[actual] == "yes");
            double tn = rows.Count(r => r[pred] == "no" && r[actual] == "no");
            Assert.Equal(60, tp + fp + fn + tn);
            Assert.Equal((tp + tn) / 60, result.GetAccuracy(), 10);
            Assert.Equal(tp / (tp + fp), result.GetPrecision(), 10);
            Assert.Equal(tp / (tp + fn), result.GetRecall(), 10);
            Assert.Equal(new[] { "yes", "no" }, result.GetConfusionMatrixLabels().ToStringList().ToArray());
            var m = result.GetConfusionMatrix().Get2DList();
            Assert.Equal(new[] { tp, fn, fp, tn }, new[] { m[0][0], m[0][1], m[1][0], m[1][1] });
        }

        [Fact]
        public void Regression_RecoversLinearRule()
        {
            var sb = new StringBuilder("a,b,y\n");
            for (int i = 0; i < 50; i++)
            {
                double a = i % 7, b = (i * 3) % 11;
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", a, b, 3 * a - 2 * b + 5);
            }
            var train = Write("reg.csv", sb);
            var model = Train(train, "y", LearnModelType.kType_Regression);
            var input = Write("new.csv", new StringBuilder("a,b\n10,1\n-4,2.5\n0,0\n"));
            var outPath = Out("pred.csv");

            var task = project.PredictAsync(model, null, input, null, OutputFileFormat.CSV, outPath, null, null, null,
                (int)PredictionConfigFlagIDs.None, SodaConstants.NO_LIMIT);
            task.Join();

            var predicted = File.ReadAllLines(outPath.GetStr()).Skip(1).Select(l => double.Parse(l.Split(',')[0], CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal(new[] { 33.0, -12.0, 5.0 }, predicted, new Tolerance(1e-3));
        }

        [Fact]
        public void SavedModel_LoadsBackAndPredictsTheSame()
        {
            var train = Write("train.csv", Separable(0, 120));
            var input = Write("input.csv", Separable(500, 30));
            var model = Train(train, "y", LearnModelType.kType_Classify);
            var first = Out("first.csv");
            project.PredictWithReasonAsync(model, null, input, null, OutputFileFormat.CSV, first, null, 0, SodaConstants.NO_LIMIT, 2).Join();

            var saved = Out("model.json");
            project.SaveLearningModel(saved, model);
            var loaded = project.LoadLearningModel(saved);
            var second = Out("second.csv");
            project.PredictWithReasonAsync(loaded, null, input, null, OutputFileFormat.CSV, second, null, 0, SodaConstants.NO_LIMIT, 2).Join();

            Assert.IsType<LearningModelClassifyWrapper>(loaded);
            Assert.Equal("yes", loaded.GetDataSetStatistics().GetTargetValue().GetStr());
            Assert.Equal(File.ReadAllText(first.GetStr()), File.ReadAllText(second.GetStr()));
        }

        [Fact]
        public void CancelledLearning_EndsAsCancelled()
        {
            var sb = new StringBuilder("x,z,y\n");
            for (int i = 0; i < 20000; i++)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", i % 97, i % 13, new[] { "a", "b", "c" }[i % 3]);
            }
            var train = Write("big.csv", sb);
            LearningConfigInfoWrapper config;
            var stats = Statistics(train, "y", null, LearnModelType.kType_MultiClassify, out config);

            var task = project.LearningClassifyAsync(train, null, stats, config, null);
            task.Cancel();

            var ex = Assert.Throws<SodaCoreException>(() => task.GetModel());
            Assert.Equal((int)SodaResult.SODA_E_CANCELED, ex.ErrorCode);
        }

        [Fact]
        public void EmptyTargetColumn_IsRefused()
        {
            var train = Write("empty_target.csv", new StringBuilder("x,y\n1,\n2,\n3,\n"));
            LearningConfigInfoWrapper config;
            var stats = Statistics(train, "y", null, LearnModelType.kType_Classify, out config);

            var ex = Assert.Throws<SodaCoreException>(() => project.LearningClassifyAsync(train, null, stats, config, null).GetModel());
            Assert.Equal(ErrorDef.SODA_RET_ERROR_INSUFFICIENT_TRAIN_DATA, ex.ErrorCode);
        }

        private class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            private readonly double eps;

            public Tolerance(double eps) { this.eps = eps; }

            public bool Equals(double a, double b) => Math.Abs(a - b) <= eps;

            public int GetHashCode(double d) => 0;
        }
    }
}
