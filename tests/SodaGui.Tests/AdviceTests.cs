using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// 精度改善アドバイス: 学習済みモデルから DaaRunParamBuilder がパラメータを書き、TrainingProgressModel と同じ引数で
    /// PredictionOneCmd.exe (ビルド出力の stand-in) の advice を動かし、結果を ModelAccuracyAdviceModel と同じ形で読む。
    /// </summary>
    [Collection(nameof(SettingManagerCollection))]
    public class AdviceTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sodagui-advice-" + Guid.NewGuid().ToString("N"));

        public AdviceTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>x が 5 より大きければ yes。</summary>
        private string WriteCsv(string name, int from, int count)
        {
            var sb = new StringBuilder("x,color,y\n");
            var colors = new[] { "red", "blue", "green" };
            for (int i = from; i < from + count; i++)
            {
                double x = (i * 37 % 100) / 10.0;
                sb.Append(x.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(',').Append(colors[i % 3]).Append(',').Append(x > 5 ? "yes" : "no").Append('\n');
            }
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
            return path;
        }

        /// <summary>学習画面と同じ手順 (SodaCoreWrapperUtility) で 2 値分類のモデルを学習・評価・分析し、評価値を入れた Training。</summary>
        private Training TrainSmallModel()
        {
            // Training() は Assembly.GetEntryAssembly() を読むが、テストランナーの AppDomain では null なので、使うものだけを入れる
            var tm = (Training)FormatterServices.GetUninitializedObject(typeof(Training));
            typeof(Training).GetProperty(nameof(Training.Core)).SetValue(tm, new SodaCoreWrapperUtility());
            typeof(Training).GetProperty(nameof(Training.IsGetFullTrainingData)).SetValue(tm, true);
            tm.Name = "advice-model";
            tm.TrainingPath = Path.Combine(dir, "model");
            Directory.CreateDirectory(tm.TrainingPath);
            tm.PredictionType = PredictionType.BinaryClassification;
            tm.PredictionTargetName = "y";
            tm.TrainingDataPath = WriteCsv("train.csv", 0, 200);
            tm.EvalutionDataPath = WriteCsv("eval.csv", 200, 60);

            var core = tm.Core;
            core.PrepareOutputDirs(dir, "core", out var learningPath, out var predictionPath);
            var columns = core.GetColumnListFromDataFile(tm.TrainingDataPath);
            var config = core.DataAnalyzerProject.CreateLearningConfig((int)CVFoldConstants.NoCV, columns);
            core.DataSetStatistics = core.CalculateDataSetStatClassify(tm.TrainingDataPath, columns, "y", config, null, "yes");
            var async = (DataAnalyzerProjectAsyncWrapper)core.DataAnalyzerProject;
            core.LearningModelClassify = (LearningModelClassifyWrapper)async.LearningClassifyAsync(PathStringWrapper.FromString(tm.TrainingDataPath), null,
                core.DataSetStatistics, config, null).GetModel();
            core.EvaluatorClassify(core.LearningModelClassify, tm.EvalutionDataPath, "yes", Path.Combine(learningPath, "eval_out.csv"), null, out var eval);
            core.ModelEvaluationResultWithGraphPlots = eval;
            core.AnalyzeClassify(core.LearningModelClassify, tm.EvalutionDataPath, "yes", out var analysis, null);
            core.AnalysisResult = analysis;
            tm.SetEvaluationValue();
            return tm;
        }

        [Fact]
        public void Advice_ForSmallTrainedModel_IsReadBackByTheAdviceModel()
        {
            var tm = TrainSmallModel();
            string paramPath;

            using (AutoFileInfo paramJsonAFile = new DaaRunParamBuilder().BuildParamJson(tm, 20))
            {
                paramPath = paramJsonAFile.Path;
                string adviceOutputJson = Path.Combine(tm.TrainingPath, Resources.IDS_AccuracyAdvice_OutputJsonFileName);
                using (var proc = new Process())
                {
                    proc.StartInfo.FileName = FileUtility.GetPredictionOneCmdPath();
                    proc.StartInfo.Arguments = string.Format(Resources.IDS_Learning_AdviceCmdArgsFormat, paramJsonAFile.Path, adviceOutputJson);
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.Start();
                    proc.StandardOutput.ReadToEnd();
                    proc.WaitForExit();
                    Assert.Equal(0, proc.ExitCode);
                }
            }
            Assert.False(File.Exists(paramPath));

            // ModelAccuracyAdviceModel.GetUsedAdviceItem と同じ形で読む (AccuracyAdviceItem は WPF の型を持つので Mono では作れない)
            string outputJson = File.ReadAllText(Path.Combine(tm.TrainingPath, Resources.IDS_AccuracyAdvice_OutputJsonFileName));
            var output = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, JToken>>>(outputJson);
            var advices = output["y"][Resources.IDS_AccuracyAdvice_contents]
                .ToDictionary(a => a.SelectToken(Resources.IDS_AccuracyAdvice_id).ToString(), a => a.SelectToken(Resources.IDS_AccuracyAdvice_MessageValues).Select(v => v.ToString()).ToList());
            Assert.Equal(new[] { "200" }, advices["few_rows"]);
            // 評価データで x だけで決まるので AUC はほぼ 1: 答えを含む列を疑うアドバイスが x を名指す
            Assert.True(tm.GetEvaluationValue(EvaluationType.AUC) >= 0.99);
            Assert.Equal("x", advices["suspicious_accuracy"][2]);

            // どのアドバイスもアプリのフォルダのアドバイス一覧 (ModelAccuracyAdviceModel.ReadAdviceJson が読むファイル) にある
            string masterPath = Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_AccuracyAdvice_AdviceJsonFileName);
            var master = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(File.ReadAllText(masterPath))[Resources.IDS_AccuracyAdvice_JsonKey_Advice];
            Assert.All(advices.Keys, id => Assert.Contains("{" + (advices[id].Count - 1) + "}", master[id][Resources.IDS_AccuracyAdvice_JsonKey_Message]));
        }
    }
}
