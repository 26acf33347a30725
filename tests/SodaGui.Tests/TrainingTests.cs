/*
 * Drives training end to end through the GUI models and view models. Each test writes CSV data,
 * builds a Training under the per-test project directory, runs it, then reloads the saved model
 * with Training.LoadTraining and LoadCoreObject. It checks evaluation values, advice, influence
 * ranks, slides, comparison tables and confusion matrices against numbers recomputed from the
 * written files. The order matters: configure the target and columns, run, then load, and only
 * read Core after LoadCoreObject succeeds. TrainingSettingManager is shared static state, so the
 * class joins the SettingManagerCollection, which xUnit runs without parallelism, and Dispose
 * clears the settings after every test.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Models;
using SodaGui.Models.Overlay;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Overlay;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// 学習 (新規・モデル更新・データ結合)。
    /// TrainingProgressModel.RunTraining が Training と SodaCoreWrapperUtility を通して学習・評価し、モデルを保存する。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class TrainingTests : JobTestBase
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own Project object
        /// rooted at the workspace "project" folder.
        /// </summary>
        private readonly Project project;

        public TrainingTests()
        {
            project = new Project() { ProjectPath = Path.Combine(FileUtility.GetWorkSpacePath(), "project"), Name = "project" };
            // Directory.CreateDirectory does nothing if the folder already exists, so constructing
            // the class again for the next test does not fail.
            Directory.CreateDirectory(project.ProjectPath);
        }

        public override void Dispose()
        {
            // Settings registered or imported by a test would otherwise still be current in the
            // next test of the collection, so they are cleared before the base cleanup runs.
            TrainingSettingManager.ClearSettings();
            base.Dispose();
        }

        /// <summary>
        /// Covers a full new-model run: column types chosen in the settings page, the saved
        /// evaluation and version, advice JSON, accuracy level and influence ranking, all read back
        /// from disk.
        /// </summary>
        [Fact]
        public void RunTraining_SavesTheModelWithItsEvaluation_AndItLoadsBack()
        {
            // 数で書いた区分 plan と日付の列 day を足す
            string data = WriteSeparable("train.csv", 0, 300);
            // Row 0 is the header and gets the two new names; data row i gets plan = i % 3, so
            // rows 1, 2, 3 get 1, 2, 0, and day = the start date plus i days, written in invariant
            // yyyy-MM-dd.
            File.WriteAllLines(data, File.ReadAllLines(data).Select((l, i) => i == 0 ? l + ",plan,day"
                : l + "," + (i % 3) + "," + new DateTime(2024, 1, 1).AddDays(i).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
            var tm = NewTraining(project, "first", data, "y");
            // 学習設定ページ (TrainingSettingViewModel): plan はカテゴリにする。予測対象の正例の値は設定詳細と同じ yes (少ない方の値)
            tm.TrainingDatas.Single(td => td.Name == "plan").DataType = TrainingDataType.String;
            // The view model is built with a null second argument and false; ApplyToTraining must
            // return true for the target and positive value to be written into tm.
            Assert.True(new TrainingSettingViewModel(tm, null, false) { PredictionTargetName = "y" }.ApplyToTraining(out _));
            Assert.Equal("yes", tm.PredictionTargetValue);

            Assert.Equal(SodaGuiResult.Success, Run(tm));

            // モデル一覧は model.xml の評価値とバージョンを読む
            var loaded = Training.LoadTraining(project, tm.TrainingPath);
            double listedAuc = loaded.GetEvaluationValue(EvaluationType.AUC);
            // 書かれるのは動いているプログラム (ここではテストランナー) のバージョン。SodaGui.exe は製品のバージョンを持つ
            Assert.Equal(System.Reflection.Assembly.GetEntryAssembly().GetName().Version, loaded.AppVersion);
            // Pins the version of the assembly that defines Training, which is separate from the
            // entry-assembly version stored in the model.
            Assert.Equal(new Version(4, 5, 0, 4), typeof(Training).Assembly.GetName().Version);
            Assert.True(loaded.LoadCoreObject());
            Assert.True(loaded.HasLearningModel());
            Assert.True(loaded.HasModelEvaluationResult());
            Assert.Equal("y", loaded.PredictionTargetName);
            Assert.True(loaded.GetEvaluationValue(EvaluationType.Accuracy) > 0.8);
            Assert.True(loaded.GetEvaluationValue(EvaluationType.AUC) > 0.8);
            Assert.Equal(loaded.GetEvaluationValue(EvaluationType.AUC), listedAuc, 6);
            // 読み込んだモデルの列の型と正例の値は選んだとおり、正例は設定詳細 (ModelSettingDetailModel) が選ぶ値
            Assert.Equal(TrainingDataType.String, loaded.TrainingDatas.Single(td => td.Name == "plan").DataType);
            Assert.Equal(TrainingDataType.Date, loaded.TrainingDatas.Single(td => td.Name == "day").DataType);
            Assert.Equal("yes", loaded.PredictionTargetValue);
            // The item list is built from the target column found through PredictionTargetIndex;
            // Single also asserts that exactly one item is checked.
            Assert.Equal("yes", new ModelSettingDetailModel().GetPredictionValueBinary(loaded.TrainingDatas[loaded.PredictionTargetIndex], out _).Single(i => i.IsChecked).Value);

            // 学習の後に作ったアドバイス (ModelAccuracyAdviceModel が読むファイル) は、そのモデルの AUC を引く
            // (ModelAccuracyAdviceModel 自体は WPF の型を持つ AccuracyAdviceItem を作るので Mono では動かない)
            var advice = JObject.Parse(File.ReadAllText(Path.Combine(tm.TrainingPath, Resources.IDS_AccuracyAdvice_OutputJsonFileName)));
            // The advice JSON is keyed by target column name; Single requires exactly one
            // suspicious_accuracy entry under "y".
            var suspicious = advice["y"][Resources.IDS_AccuracyAdvice_contents].Single(a => (string)a[Resources.IDS_AccuracyAdvice_id] == "suspicious_accuracy");
            Assert.Equal("AUC", (string)suspicious[Resources.IDS_AccuracyAdvice_MessageValues][0]);
            // The AUC comes back as invariant-culture text, so it is compared with the listed AUC
            // only to 3 decimal places.
            Assert.Equal(listedAuc, double.Parse((string)suspicious[Resources.IDS_AccuracyAdvice_MessageValues][1], CultureInfo.InvariantCulture), 3);
            // The third message value names the column x.
            Assert.Equal("x", (string)suspicious[Resources.IDS_AccuracyAdvice_MessageValues][2]);

            // 精度のまとめ (ModelAccuracySummaryViewModel): ほぼ完全なモデルは星 5 つ
            var summary = new ModelAccuracySummaryModel();
            var evaluation = summary.GetModelEvaluationBinResult(loaded);
            Assert.True(evaluation.GetAuc() > 0.99);
            // With AUC above 0.99 from the bin result, the level must be the top value 5 and the
            // comment must be the level-5 resource string.
            Assert.Equal(5, summary.GetModelLevel(loaded, evaluation));
            Assert.Equal(Properties.Resources.IDS_EvaluationResult_ModelLevel5_Comment, summary.GetModelLevelComment(loaded, evaluation));

            // 影響度の一覧 (ModelInfluenceDetailViewModel): カテゴリの列 color も学習に使われて順位を持つ
            var effectiveness = new InfluenceManager().GetEffectiveness(loaded, string.Empty, 0);
            // Names are sorted before comparison so the rank order does not matter; all four
            // non-target columns, color included, must appear.
            Assert.Equal(new[] { "color", "day", "plan", "x" }, effectiveness.Select(e => e.Name).OrderBy(n => n));
            // x holds the smallest Rank number of all entries.
            Assert.Equal("x", effectiveness.OrderBy(e => e.Rank).First().Name);
        }

        /// <summary>
        /// SodaCoreWrapperUtility の評価と影響度は、渡された予測対象の値がモデルのもう一方のクラスなら、そのクラスを陽性として数える。
        /// </summary>
        [Fact]
        public void EvaluationAndAnalysis_ForTheOtherClass_CountThatClassAsPositive()
        {
            var loaded = TrainAndLoad(project, "other-class", WriteSeparable("train.csv", 0, 300), "y");
            string eval = WriteSeparable("eval.csv", 300, 100);
            // other is whichever of yes/no the loaded model does not store as its positive value.
            string other = loaded.PredictionTargetValue == "yes" ? "no" : "yes";
            var core = loaded.Core;

            // Evaluates the 100 evaluation rows with other passed as the target value, writing
            // predictions to out.csv in the temp folder.
            Assert.True(core.EvaluatorClassify(core.LearningModelClassify, eval, other, Path.Combine(TempFolder, "out.csv"), null, out var evaluation));
            // Expected rate = evaluation rows (header skipped) whose last field is other, divided
            // by 100; for example 37 rows ending in ",no" give 0.37.
            Assert.Equal(File.ReadAllLines(eval).Skip(1).Count(l => l.EndsWith("," + other)) / 100.0, evaluation.GetPredDistAverageRate(), 6);

            // Runs the analysis with the given target value and returns the single summary entry
            // for column x.
            Func<string, SummarizedResultEntryWrapper> influenceOfX = value =>
            {
                Assert.True(core.AnalyzeClassify(core.LearningModelClassify, eval, value, out var analysis, null));
                var entries = analysis.GetSummarizedResult();
                return Enumerable.Range(0, entries.GetSize()).Select(i => entries.GetAt(i)).Single(e => e.GetColumnName().GetStr() == "x");
            };
            double positive = influenceOfX(loaded.PredictionTargetValue).GetPositiveScore();
            Assert.True(positive > 0);
            // Swapping the target value mirrors the scores: x's positive score for the model's
            // class equals its negative score when the other class is the target.
            Assert.Equal(positive, influenceOfX(other).GetNegativeScore(), 6);
        }

        /// <summary>
        /// 資料作成: CreateSlideWizardViewModel と同じ呼び方で、学習したモデルから MkSlideRunCtx が PredictionOneCmd に資料を作らせる。
        /// </summary>
        [Fact]
        public void Slides_AreMadeFromATrainedModel()
        {
            // The slide run reads the saved training through tm, so training must succeed first.
            var tm = NewTraining(project, "slides", WriteSeparable("train.csv", 0, 300), "y");
            Assert.Equal(SodaGuiResult.Success, Run(tm));
            var bizInfo = new MkSlideModdelBizInfo();
            // The model description is placed in the business info and later searched for verbatim
            // in the slide file.
            bizInfo.AddOrReplace(MkSlideModdelBizInfo.KEY_MODEL_DESC, "predicts whether an item sells");

            // The using block disposes the context even when an assertion inside fails.
            using (var ctx = new MkSlideRunCtx())
            {
                ctx.Initialize(Path.Combine(tm.TrainingPath, "Slide"));
                ctx.SetModelInfo(tm);
                ctx.BizInfo = bizInfo;
                // .Result blocks until generation ends; 0 from the task and ProcessResult.SUCCESS
                // are both required.
                Assert.Equal(0, ctx.GenerateSlideAsync(CancellationToken.None).Result);
                Assert.Equal(ProcessResult.SUCCESS, ctx.ProcessResult);

                var slide = File.ReadAllText(ctx.SlideFilePath);
                Assert.Contains("predicts whether an item sells", slide);
                // 資料の数字: モデルのフォルダが持つ学習データの行数と、モデルの AUC
                int rows = File.ReadAllLines(Path.Combine(tm.TrainingPath, Training.Training_DataName + ".csv")).Length - 1;
                Assert.Contains("Rows: " + rows.ToString(CultureInfo.InvariantCulture) + ",", slide);
                // AUC is rounded to 4 places and "0.####" drops trailing zeros, so 0.98765 is
                // written as 0.9877 and 0.95 as 0.95.
                Assert.Contains("AUC: " + Math.Round(tm.GetEvaluationValue(EvaluationType.AUC), 4).ToString("0.####", CultureInfo.InvariantCulture), slide);
            }
        }

        [Fact]
        public void RunTraining_WithoutTarget_IsRefusedAndSavesNoModel()
        {
            // An empty string is passed as the prediction target name.
            var tm = NewTraining(project, "no-target", WriteSeparable("train.csv", 0, 100), string.Empty);

            // Run throws instead of returning a result code; the thrown code must be
            // SODA_E_INVALIDPARAM.
            var ex = Assert.Throws<SodaCoreException>(() => Run(tm));
            Assert.Equal((int)SodaResult.SODA_E_INVALIDPARAM, ex.ErrorCode);
            // Neither the learning model file nor the evaluation result file may exist after the
            // refused run.
            Assert.False(File.Exists(Path.Combine(tm.TrainingPath, Training.LearningModel_DataName)));
            Assert.False(File.Exists(Path.Combine(tm.TrainingPath, Training.EvaluationResult_DataName)));
        }

        [Fact]
        public void ModelUpdate_TrainsOnTheSourceModelsColumns_AndTheCompareTabShowsBothModels()
        {
            // The source model is trained with color switched off, so its used columns are x and y
            // only.
            var first = NewTraining(project, "first", WriteSeparable("train.csv", 0, 200, flipEvery: 1), "y");
            first.TrainingDatas.Single(td => td.Name == "color").IsUsed = false;
            Assert.Equal(SodaGuiResult.Success, Run(first));
            // 学習の行が少ない (200 行): アドバイスのコメントが出る
            Assert.Equal(Properties.Resources.IDS_TrainingProgress_AdviceScore2_Comment, new ModelAccuracyModelBase().GetAdviceScoreComment(first));
            var old = Training.LoadTraining(project, first.TrainingPath);
            Assert.True(old.LoadCoreObject());
            // The target y counts as used, so the used list is exactly x then y.
            Assert.Equal(new[] { "x", "y" }, old.TrainingDatas.Where(td => td.IsUsed).Select(td => td.Name));

            // The update model points at the loaded source model and has IsUseOldLearningData off.
            var update = new Training(project)
            {
                IsModelUpdateModel = true,
                ModelUpdateOldTraining = old,
                IsUseOldLearningData = false,
            };
            string newData = WriteSeparable("new.csv", 200, 200);

            // 新しい学習データのページ (ModelUpdateTrainingFileSelectViewModel) は、ドロップされた CSV と TSV を受け付ける
            var page = Activator.CreateInstance(typeof(Training).Assembly.GetType("SodaGui.ViewModels.Overlay.ModelUpdateTrainingFileSelectViewModel"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { old }, null);
            // The page type and its supportExtension field are not public, so both are reached
            // through reflection; the page is constructed with the source model.
            var extensions = (List<string>)page.GetType().GetField("supportExtension", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            Assert.Equal(new[] { ".csv", ".tsv" }, extensions);
            // GetFirstPath keeps newData because its extension is in the page's list.
            Assert.Equal(newData, FileUtility.GetFirstPath(new[] { newData }, extensions.ToArray()));

            // Create must come before LoadTrainingDataForModelUpdate, which reads the new file
            // into the update's columns.
            Assert.True(update.Create(project, "updated", string.Empty, newData));
            Assert.True(update.LoadTrainingDataForModelUpdate(newData));
            SetAutoEvaluation(update);

            // The new file also has a color column, but the update keeps the source model's
            // selection, so only x and y are used.
            Assert.Equal(new[] { "x", "y" }, update.TrainingDatas.Where(td => td.IsUsed).Select(td => td.Name));
            Assert.Equal(SodaGuiResult.Success, Run(update));
            // Only x has influence, since y is the target and color is unused.
            Assert.Equal(new[] { "x" }, new InfluenceManager().GetEffectiveness(update, string.Empty, 0).Select(e => e.Name));

            // 比較タブ (ModelCompareTabViewModel) は読み込んだ更新モデルの、同じ評価データでの前後の評価値を並べる
            var compared = Training.LoadTraining(project, update.TrainingPath);
            Assert.True(compared.LoadCoreObject());
            var model = new ModelCompareTabModel();
            var items = new ObservableCollection<EvaluationItem>();
            // SetEvaluationValue fills items in the order AUC, Accuracy, Precision, Recall,
            // F_measure, so items[1] is the accuracy row.
            model.SetEvaluationValue(compared, items);
            var oldEval = (ModelEvaluationResultWithGraphPlotsWrapper)compared.Core.ModelComparationResultWrapper.GetOldModelEvaluationResult();
            var newEval = (ModelEvaluationResultWithGraphPlotsWrapper)compared.Core.ModelComparationResultWrapper.GetNewModelEvaluationResult();
            // Both sides are formatted with "{0:P2}" through ValueUtility, so the row text must
            // equal the formatted old and new accuracies.
            Assert.Equal(ValueUtility.ToString(oldEval.GetAccuracy(), "{0:P2}"), items[1].UpdateBeforeValue);
            Assert.Equal(ValueUtility.ToString(newEval.GetAccuracy(), "{0:P2}"), items[1].UpdateAfterValue);
            var before = model.GetEvaluationValueDic(PredictionType.BinaryClassification, oldEval);
            var after = model.GetEvaluationValueDic(PredictionType.BinaryClassification, newEval);
            var types = new[] { EvaluationType.AUC, EvaluationType.Accuracy, EvaluationType.Precision, EvaluationType.Recall, EvaluationType.F_measure };
            // IsIncrease must equal after >= before for each metric in that order, so equal values
            // count as an increase and items must hold exactly five rows.
            Assert.Equal(types.Select(t => after[t] >= before[t]), items.Select(i => i.IsIncrease));
            // 元のモデルは逆の規則を学んだので、新しいモデルの正解率が上がる
            Assert.True(after[EvaluationType.Accuracy] > before[EvaluationType.Accuracy]);

            // 混同行列 (ModelCompareTabBinModel、既定の閾値): 評価データの行数を数え、対角の割合がそのモデルの正解率
            // (タブの表は WPF の Brush を持つ DataGridCellItem なので Mono では作れず、その元の数を読む)
            int evalRows = File.ReadAllLines(Path.Combine(compared.TrainingPath, Training.Evalution_DataName + ".csv")).Length - 1;
            // evalRows is the evaluation CSV saved with the updated model, minus its header.
            var bin = new ModelCompareTabBinModel();
            foreach (var eval in new[] { oldEval, newEval })
            {
                // The matrix is taken at the default threshold as a 2 by 2 list.
                var m = bin.GetDefaultThres(eval).GetConfusionMatrix().Get2DList();
                // All four cells together must count every evaluation row once.
                Assert.Equal(evalRows, m.SelectMany(r => r).Sum());
                // The two diagonal cells over evalRows must equal the model's accuracy to 10
                // decimal places.
                Assert.Equal(eval.GetAccuracy(), (m[0][0] + m[1][1]) / evalRows, 10);
            }

            // 多値分類 (x の範囲で low / mid / high) の更新: 比較タブは前後の評価結果から ModelCompareTabMltModel の混同行列を作る。
            // その元の行列は評価データの行を数え、対角の割合がそのモデルの正解率
            Func<string, int, string> multi = (name, from) => Write(name, "x,z,y\n" + string.Concat(Enumerable.Range(from, 240).Select(i =>
                string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}\n", (i * 37 % 90) / 10.0, i % 5, (i * 37 % 90) < 30 ? "low" : (i * 37 % 90) < 60 ? "mid" : "high"))));
            // In each multi file, row i has v = i * 37 % 90, x = v / 10, z = i % 5, and y low for
            // v < 30, mid for v < 60, else high; for example i = 1 gives x 3.7, mid, and i = 3
            // gives x 2.1, low. The source trains on rows 0-239 and the update on rows 240-479.
            var mltCompared = UpdateAndLoad(project, "mlt-updated",
                TrainAndLoad(project, "mlt", multi("multi.csv", 0), "y", PredictionType.MultiClassification), multi("multi-new.csv", 240));
            int mltRows = File.ReadAllLines(Path.Combine(mltCompared.TrainingPath, Training.Evalution_DataName + ".csv")).Length - 1;
            var comparation = mltCompared.Core.ModelComparationResultWrapper;
            foreach (var eval in new[] { comparation.GetOldModelEvaluationResult(), comparation.GetNewModelEvaluationResult() })
            {
                // IsAssignableFrom both asserts the type and returns the cast result used below.
                var mer = Assert.IsAssignableFrom<ModelEvaluationResultMultiClassifyWrapper>(eval);
                // Labels are sorted before comparison, so their order in the matrix does not
                // matter.
                Assert.Equal(new[] { "high", "low", "mid" }, mer.GetConfusionMatrixLabels().ToStringList().OrderBy(l => l));
                var m = mer.GetConfusionMatrix();
                m.GetDims(out int rows, out int columns);
                Assert.Equal(3, rows);
                // k from 0 to 8 visits each cell once as (k / 3, k % 3); for example k = 5 is row
                // 1, column 2.
                Assert.Equal(mltRows, Enumerable.Range(0, 9).Sum(k => m.GetAt(k / 3, k % 3)));
                // Summing (k, k) for k = 0..2 gives the correct predictions, which over mltRows
                // must equal the accuracy.
                Assert.Equal(mer.GetAccuracy(), Enumerable.Range(0, 3).Sum(k => m.GetAt(k, k)) / mltRows, 10);
            }
        }

        /// <summary>
        /// Checks that vertical and horizontal data combining done on the wizard page is trained on
        /// and stored with the model.
        /// </summary>
        [Fact]
        public void DataCombine_TrainsOnTheJoinedColumns()
        {
            // 学習データ (id, x, y) に、続きの行 (base2) を縦に、id で size 列を横に結合する
            var train = new StringBuilder("id,x,y\n");
            var more = new StringBuilder("id,x,y\n");
            var sizes = new StringBuilder("id,size\n");
            // Ids 0-199 go to the base file and 200-299 to base2; size = (i * 53 % 100) / 10
            // decides the label but lives only in sizes.csv. For example i = 1 gives size 5.3, so
            // yes, and i = 2 gives 0.6, so no.
            for (int i = 0; i < 300; i++)
            {
                double size = (i * 53 % 100) / 10.0;
                (i < 200 ? train : more).AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2}\n", i, i % 7, size > 5 ? "yes" : "no");
                sizes.AppendFormat(CultureInfo.InvariantCulture, "{0},{1}\n", i, size);
            }
            string trainPath = Write("base.csv", train.ToString());
            string morePath = Write("base2.csv", more.ToString());
            string sizePath = Write("sizes.csv", sizes.ToString());

            // 学習ウィザードのデータ結合ページ: ファイルを落とすと、同じ列なら縦、共通の列 id があれば横に結合する
            var tm = NewTraining(project, "combined", trainPath, "y");
            // The page is built with a null second argument.
            var page = new TrainingDataConbiningViewModel(tm, null);
            page.DropCmd.Execute(new[] { morePath, sizePath });
            page.NextCmd.Execute(null);
            // The target and column use are set after NextCmd applies the combine; id is excluded
            // and every other column is used.
            tm.PredictionTargetName = "y";
            tm.TrainingDatas.ForEach(td => td.IsUsed = td.Name != "id");
            SetAutoEvaluation(tm);

            Assert.Equal(SodaGuiResult.Success, Run(tm));

            // The size column from the horizontal join is among the training columns after the
            // run.
            Assert.Contains(tm.TrainingDatas, td => td.Name == "size");
            var loaded = Training.LoadTraining(project, tm.TrainingPath);
            Assert.True(loaded.LoadCoreObject());
            Assert.True(loaded.IsUseDataCombine);
            Assert.False(loaded.TrainingDatas.Single(td => td.Name == "id").IsUsed);
            Assert.True(loaded.GetEvaluationValue(EvaluationType.Accuracy) > 0.8);

            // 読み込んだモデルの結合の形 (結合タブとモデルのコピーが読むもの)
            Assert.Equal(1, loaded.VerticalDataCombineCount);
            // One vertical join (base2) and one horizontal join (sizes) are recorded.
            Assert.Equal(1, loaded.HorizontalDataCombineCount);
            Assert.Equal(new[] { morePath, sizePath }, loaded.RelationPathList);
            var info = loaded.Core.DataSetStatistics.GetDataSetConcatInfo();
            var trained = tm.Core.DataSetStatistics.GetDataSetConcatInfo();
            // Source table 1 keeps the same table ID after reload as in the model that was
            // trained.
            Assert.Equal(trained.GetSourceDataSetTable(1).GetTableID(), info.GetSourceDataSetTable(1).GetTableID());
            // 結合タブ (ModelDataCombineDetailViewModel) の表示の順番: 横結合したテーブル 1 は 1 番目
            loaded.CreateRelationIndexConverter(info, out var dispToCore, out var coreToDisp, out var tableToDisp);
            // Table 0 maps to -1, and the horizontally joined table 1 maps to display position 0.
            Assert.Equal(new[] { -1, 0 }, tableToDisp);
        }

        [Fact]
        public void TimeSeries_TrainsFromTheTimeLinePageAndLoadsBackWithItsEvaluation()
        {
            var sb = new StringBuilder("date,temp,sales\n");
            for (int i = 0; i < 120; i++)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd},{1},{2}\n", new DateTime(2024, 1, 1).AddDays(i), i % 9, 100 + 2 * i + (i % 9));
            }
            var tm = NewTraining(project, "timeline", Write("daily.csv", sb.ToString()), "sales");
            // The prediction type is set before the timeline page is built from tm.
            tm.PredictionType = PredictionType.TimelinePrediction;

            // 時系列設定ページ: 日付の列が時刻の列の候補
            var page = new TrainingTimelineSettingViewModel(tm);
            Assert.Equal(new[] { "date" }, page.TimelineColumnCandidates);
            // PeriodTo is 3 and NextCmd applies the page's choices to tm.
            page.PeriodTo = 3;
            page.NextCmd.Execute(null);
            SetAutoEvaluation(tm);

            Assert.Equal(SodaGuiResult.Success, Run(tm));

            var loaded = Training.LoadTraining(project, tm.TrainingPath);
            Assert.True(loaded.LoadCoreObject());
            Assert.Equal("date", loaded.TimelineTargetName);
            Assert.NotNull(loaded.Core.ModelEvaluationResultTimeRegression);
            Assert.True(loaded.GetEvaluationValue(EvaluationType.ErrorMean) > 0);

            // 精度詳細の 1 日先の行: 誤差の中央値と中央値の誤差率は、評価出力の 1 時点先の行 (date, Timing, sales, Predicted) から
            var detail = new ModelAccuracyDetailTimelineModel();
            // Only the metric list and timing labels are kept; the other outputs are discarded.
            var metrics = detail.CreateTimelineRes3DList(loaded, out _, out _, out var timings, out _, out _, out _);
            // Row 0 of the collection is the one-step-ahead row.
            var row = detail.CreateTimelineResultColection(metrics, 0, timings)[0];
            // Skips the header, keeps rows whose Timing field (column 1) is "1", and parses actual
            // (column 2) and predicted (column 3) in invariant culture.
            var oneAhead = File.ReadAllLines(Path.Combine(loaded.TrainingPath, Resources.IDS_Evaluation_OutputFileName)).Skip(1).Select(l => l.Split(','))
                .Where(r => r[1] == "1").Select(r => new { Actual = double.Parse(r[2], CultureInfo.InvariantCulture), Predicted = double.Parse(r[3], CultureInfo.InvariantCulture) }).ToList();
            // Median: for an odd count both indices hit the middle element; for four sorted values
            // a, b, c, d it averages indices 1 and 2, giving (b + c) / 2.
            Func<IEnumerable<double>, double> median = v => { var o = v.OrderBy(x => x).ToList(); return (o[(o.Count - 1) / 2] + o[o.Count / 2]) / 2; };
            Assert.Equal(median(oneAhead.Select(e => Math.Abs(e.Predicted - e.Actual))), row.ErrorMedium, 9);
            Assert.Equal(median(oneAhead.Select(e => Math.Abs((e.Predicted - e.Actual) / e.Actual))), row.ErrorRateMedium, 9);
            // 時間の単位は時刻の列から: 日
            Assert.Equal(PredPeriodUnit.Day, loaded.TimelinePeriodUnit);
            // timings[0] must be the timing-name resource formatted with 1 and the day unit.
            Assert.Equal(string.Format(Resources.IDS_EvaluationResult_Timeline_TimingName, 1, Resources.IDS_TimelineEdit_PredPeriodUnit_Day), timings[0]);
        }

        [Fact]
        public void TrainingSettings_ExportedAndImportedBack_GiveTheSameColumnSelection()
        {
            // Create and LoadTrainingData must both succeed before TrainingDatas holds the 50-row
            // file's columns.
            var tm = new Training(project);
            string data = WriteSeparable("train.csv", 0, 50);
            Assert.True(tm.Create(project, "settings", string.Empty, data));
            Assert.True(tm.LoadTrainingData(data));
            tm.TrainingDatas.ForEach(td => td.IsUsed = td.Name != "color");
            // A snapshot taken before export; the type is stored as its localized description
            // string, as in the registered ColumnInfo.
            var expected = tm.TrainingDatas.Select(td => new { td.Name, IsUse = td.IsUsed, Type = td.DataType.GetLocalizedDescription() }).ToList();

            // 学習設定ページ (TrainingSettingViewModel) が登録する内容
            TrainingSettingManager.RegisterBasicSettings(new BasicSettings
            {
                PredictionTargetName = "y",
                ColumnInfoList = tm.TrainingDatas.Select(td => new ColumnInfo { Name = td.Name, IsUse = td.IsUsed, Type = td.DataType.GetLocalizedDescription() }).ToList(),
            });
            string json = Path.Combine(TempFolder, TrainingSettingManager.SettingFileName);
            Assert.True(TrainingSettingManager.ExportCurrentSettings(json));
            // Clearing before import ensures the result comes from the JSON file and not from the
            // registered in-memory settings.
            TrainingSettingManager.ClearSettings();

            var imported = TrainingSettingManager.ImportSettings(json);

            Assert.Equal("y", imported.BasicSettings.PredictionTargetName);
            // Anonymous types with the same property names, types and order compare by value, so
            // this checks name, use and type for every column in order.
            Assert.Equal(expected, imported.BasicSettings.ColumnInfoList.Select(c => new { c.Name, c.IsUse, c.Type }).ToList());
            // Import also makes the imported object the current settings instance.
            Assert.Same(imported, TrainingSettingManager.GetCurrentSettings());
        }

        [Fact]
        public void RangeEvaluation_LeavingNoTrainingRows_IsRefusedWithTheRangeMessage()
        {
            var tm = NewTraining(project, "range", WriteSeparable("train.csv", 0, 100), "y");
            // A range starting at -1.0 leaves no rows for training, as the expected error code
            // shows.
            StartWithRange(tm, "x", -1.0);

            var ex = Assert.Throws<SodaCoreException>(() => Run(tm));
            Assert.Equal(ErrorDef.SODA_RET_ERROR_EVALUATION_RANGE_INSUFFICIENT_TRAIN_DATA, ex.ErrorCode);
            // 学習ウィザードのエラー表示 (TrainingWizardViewModel.ShowError) の文
            Assert.Equal(Resources.IDS_EvalRange_Error_AutopickNoTrainData, SodaCoreWrapperUtility.GetSodaRetErrorMsgOnTrain(ex.ErrorCode, out _, out _, out _, null));
        }

        [Fact]
        public void CopiedModel_StartsFromTheSourcesEvaluationRange_AndEvaluatesOnTheSameRows()
        {
            var source = NewTraining(project, "source", WriteSeparable("train.csv", 0, 200), "y");
            // Rows whose x is 8.0 or more go to evaluation in the source model.
            StartWithRange(source, "x", 8.0);
            Assert.Equal(SodaGuiResult.Success, Run(source));
            var loaded = Training.LoadTraining(project, source.TrainingPath);

            // コピー作成 (TrainingWizardViewModel.StartCopy): 元の学習データの新しい学習に評価の選び方を引き継ぎ、評価データ選択ページはその範囲を選んでおく
            var copy = NewTraining(project, "copy", loaded.OriginalTrainingDataPath, "y");
            // Carry gives the copy the source's evaluation choice; Preselect then sets the new
            // page from the source model.
            TrainingCopyEvaluation.Carry(loaded, copy);
            var page = new EvaluationFileSelectViewModel(copy);
            TrainingCopyEvaluation.Preselect(page, loaded);
            Assert.True(page.IsItemRangeSelectCheck && page.IsLearningStartEnable);
            // The range text is the resource format filled with column x and the start value 8.0.
            Assert.Equal(string.Format(Resources.IDS_TrainingSetting_ItemRangeText_Format, "x", 8.0), page.EvaluationRangeText);
            page.LearningStartCmd.Execute(null);
            Assert.Equal(SodaGuiResult.Success, Run(copy));

            var copied = Training.LoadTraining(project, copy.TrainingPath);
            Assert.True(copied.IsCreatedByCopyNew);
            Assert.Equal(DataProcPolicyIDs.RangePickingEvalData, copied.EvalDataPolisy);
            // The header is included, so the files must match line for line.
            Func<Training, string[]> evalRows = t => File.ReadAllLines(Path.Combine(t.TrainingPath, Training.Evalution_DataName + ".csv"));
            // Identical files mean the copy evaluates on the same rows in the same order as the
            // source.
            Assert.Equal(evalRows(source), evalRows(copy));
        }

        /// <summary>評価データ選択ページで範囲 (列の値が from 以上の行を評価に) を選んで学習を始める。範囲は EvaluationRangeSelectViewModel の決定と同じく学習に入る。</summary>
        private static void StartWithRange(Training tm, string column, double from)
        {
            // The range fields are set on the Training before the page is built; the page then
            // selects ItemRange and starts learning with them.
            tm.EvaluationRange = from;
            tm.EvaluationRangeType = TimeUnitType.DATAORDER;
            tm.EvaluationRangeColumnname = column;
            var page = new EvaluationFileSelectViewModel(tm);
            page.SelectChangedCmd.Execute(EvaluationFileSelectType.ItemRange);
            page.LearningStartCmd.Execute(null);
        }
    }
}
