/*
 * Tests prediction through PredictionProgressModel.PredictionEx and the saving of results into
 * prediction history. The constructor trains one binary model on 150 separable rows in its own
 * project, and Predict runs PredictionEx on it (or on another loaded training). Predict checks
 * that no error came back and that progress reached 100, then returns the output split into rows.
 * Input writes a labelled copy and removes the target for the prediction file, and Agreeing later
 * compares predictions with that labelled copy row by row. The tests cover output-column options,
 * refusal of files missing a model column, export and history, time series forecasts, and models
 * built from a dataset, from combined files and by update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Models;
using SodaGui.Models.Overlay;
using SodaGui.Models.Overlay.Dataset.Custom;
using SodaGui.Utility;
using SodaGui.ViewModels.Overlay;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>予測 (ジョブ 16) と予測結果の保存・予測履歴 (ジョブ 17)。モデルは RunTraining で学習し、ホーム画面と同じく読み込む。</summary>
    [Collection(SettingManagerCollection.Name)]
    public class PredictionTests : JobTestBase
    {
        /// <summary>
        /// One progress model serves every prediction in a test instance.
        /// </summary>
        private readonly PredictionProgressModel model = new PredictionProgressModel();
        private readonly Project project;
        private readonly Training training;

        public PredictionTests()
        {
            project = NewProject("predict");
            // xUnit builds a new instance for each test, so this project and model are created
            // again for every test.
            training = TrainAndLoad(project, "model", WriteSeparable("train.csv", 0, 150), "y");
        }

        /// <summary>予測するファイル (id, x, color): 学習データと同じ形の "labelled-" + name から y (withX でなければ x も) を除く。</summary>
        private string Input(string name, int from, int count, bool withX = true)
        {
            // The labelled copy stays in TempFolder as "labelled-" + name; Agreeing and the tests
            // read it back.
            var rows = File.ReadAllLines(WriteSeparable("labelled-" + name, from, count)).Select(l => l.Split(','));
            // Fields are f[0] = id, f[1] = x and f[2] = color; y is always dropped. The header
            // goes through the same mapping, so the file starts "id,x,color" or "id,color".
            return Write(name, string.Concat(rows.Select(f => (withX ? f[0] + "," + f[1] : f[0]) + "," + f[2] + "\n")));
        }

        /// <summary>CSV ファイル source の選んだ列だけのファイル name。</summary>
        private string Pick(string source, string name, params int[] columns) =>
            Write(name, string.Concat(File.ReadAllLines(source).Select(l => string.Join(",", columns.Select(c => l.Split(',')[c])) + "\n")));

        /// <summary>予測 (Predicted_y) が "labelled-" + name の y と合う行の数。</summary>
        private int Agreeing(string[][] rows, string name)
        {
            int pred = Array.IndexOf(rows[0], "Predicted_y");
            // Column 3 of the labelled file is y. Zip pairs rows by position, so the check relies
            // on the output keeping the input's row order.
            var expected = File.ReadAllLines(Path.Combine(TempFolder, "labelled-" + name)).Skip(1).Select(l => l.Split(',')[3]);
            return rows.Skip(1).Select(r => r[pred]).Zip(expected, (a, b) => a == b).Count(ok => ok);
        }

        private Prediction NewPrediction(string inputPath, bool withReasons, bool addOriginal, string primaryColumn)
        {
            // The same timestamp goes to the constructor and to Date, so the two agree.
            var now = DateTime.Now;
            return new Prediction(now)
            {
                IsAutoCreatePredictionFile = false,
                IsLabelOut = true,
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

        private string[][] Predict(Prediction p, string outputPath, Training tm = null)
        {
            var progress = 0.0;
            using (var tokenSrc = new OperationTokenSource())
            {
                // Result blocks until the task ends. A null Item1 means the prediction reported no
                // error.
                var result = model.PredictionEx(tm ?? training, p, outputPath, tokenSrc, (v, s) => progress = v, false).Result;
                Assert.Null(result.Item1);
            }
            // The last value passed to the progress callback must be 100.
            Assert.Equal(100.0, progress);
            return File.ReadAllLines(outputPath).Select(l => l.Split(',')).ToArray();
        }

        [Fact]
        public void PredictionEx_WritesAPredictionForEachRow_ChosenExtraColumnsAndReasonsOnlyWhenAsked()
        {
            // The input rows use ids 500 to 524, which do not overlap the 150 training rows.
            var input = Input("new.csv", 500, 25);

            // 予測したクラスの列を出す (IsLabelOut)。その後にクラスごとの確率
            var plain = Predict(NewPrediction(input, false, false, string.Empty), Path.Combine(TempFolder, "plain.csv"));

            int pred = Array.IndexOf(plain[0], "Predicted_y");
            // With no ID and no original data, Predicted_y is the first column, followed by one
            // probability column per class.
            Assert.Equal(0, pred);
            Assert.Equal(new[] { "Probability_no", "Probability_yes" }, plain[0].Skip(1).OrderBy(h => h));
            Assert.Equal(25, plain.Length - 1);
            // x > 5 の行が yes になる (学習データの規則どおり)
            var expected = File.ReadAllLines(Path.Combine(TempFolder, "labelled-new.csv")).Skip(1).Select(l => l.Split(',')[3]);
            // At least 23 of the 25 predictions must match the rule, so up to two misses are
            // allowed.
            Assert.InRange(plain.Skip(1).Select(r => r[pred]).Zip(expected, (a, b) => a == b).Count(ok => ok), 23, 25);
            Assert.DoesNotContain("id", plain[0]);
            Assert.DoesNotContain("color", plain[0]);
            Assert.DoesNotContain(plain[0], h => h.StartsWith("Reason"));

            // 元のデータの列を加える (id を主キーに): 入力の行の値が並ぶ
            var extra = Predict(NewPrediction(input, false, true, "id"), Path.Combine(TempFolder, "extra.csv"));
            // With id as the primary key, id comes first and the original columns follow.
            Assert.Equal("id", extra[0][0]);
            Assert.Contains("x", extra[0]);
            int color = Array.IndexOf(extra[0], "color");
            var inputRows = File.ReadAllLines(input).Skip(1).Select(l => l.Split(',')).ToArray();
            // The ids come out in input order, and each color value sits on its own row.
            Assert.Equal(inputRows.Select(r => r[0]), extra.Skip(1).Select(r => r[0]));
            Assert.Equal(inputRows.Select(r => r[2]), extra.Skip(1).Select(r => r[color]));

            // 予測の理由: 一番の理由は x。ID は行番号 (主キーの列を選ばず ID を除かない)、クラスの列と元のデータは頼まなければ無い
            var numbered = NewPrediction(input, true, false, string.Empty);
            // Setting IsOmitID false while naming no primary column makes the first column a row
            // number from 1 to 25.
            numbered.IsOmitID = false;
            numbered.IsLabelOut = false;
            var with = Predict(numbered, Path.Combine(TempFolder, "with.csv"));
            int reason = Array.IndexOf(with[0], "Reason1");
            Assert.True(reason >= 0);
            // Every row's first reason starts with "x=", matching the only column that decides the
            // label.
            Assert.All(with.Skip(1), r => Assert.StartsWith("x=", r[reason]));
            Assert.Equal(Enumerable.Range(1, 25).Select(i => i.ToString()), with.Skip(1).Select(r => r[0]));
            Assert.Equal(2, with[0].Count(h => h.StartsWith("Probability_")));
            Assert.DoesNotContain("Predicted_y", with[0]);
            Assert.DoesNotContain("color", with[0]);
        }

        [Fact]
        public void FileMissingAModelColumn_IsRefused()
        {
            // The file has only id and color, so the model's x column is missing.
            var input = Input("no_x.csv", 500, 10, withX: false);
            var output = Path.Combine(TempFolder, "refused.csv");

            using (var tokenSrc = new OperationTokenSource())
            {
                // PredictionEx fails its task, and Wait wraps the core exception in an
                // AggregateException.
                var ex = Assert.Throws<AggregateException>(() =>
                    model.PredictionEx(training, NewPrediction(input, false, false, string.Empty), output, tokenSrc, (v, s) => { }, false).Wait());
                var core = Assert.IsType<SodaCoreException>(ex.InnerException);
                Assert.Equal((int)SodaResult.SODA_E_COLUMN_NOT_FOUND, core.ErrorCode);
            }
            // A refused prediction leaves no output file behind.
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void ExportedResult_IsListedInPredictionHistory()
        {
            var p = NewPrediction(Input("april.csv", 500, 10), false, false, string.Empty);
            // The prediction is written to the model's cache path, which
            // ExportPredictionResultFile then saves elsewhere.
            Predict(p, model.GetPredictionCacheFilePath(training));
            var exported = Path.Combine(TempFolder, "exported.csv");

            Assert.True(model.ExportPredictionResultFile(training, p, exported));

            // The exported file must have exactly the cached text.
            Assert.Equal(File.ReadAllText(model.GetPredictionCacheFilePath(training)), File.ReadAllText(exported));
            // 保存された履歴を読み直すと、予測履歴画面が並べる予測にこの実行がある
            var run = Assert.Single(Training.LoadTraining(project, training.TrainingPath).Predictions);
            // The reloaded training holds a single history entry, which keeps the input file name
            // and the export path.
            Assert.Equal("april.csv", FileUtility.GetFileName(run.InputPredictionDataPath));
            Assert.Equal(exported, run.FilePath);

            // 履歴の結果を同じファイルへもう一度保存しても、結果は消えない
            var before = File.ReadAllText(exported);
            // Here the history entry's FilePath is already the export target, so source and
            // destination are the same file. The content must survive unchanged.
            Assert.True(model.ExportPredictionResultFile(training, run, exported));
            Assert.Equal(before, File.ReadAllText(exported));
        }

        [Fact]
        public void TimeSeries_AutoCreatedForecastFollowsTheData_AndAFileWithoutTheTimeColumnIsRefused()
        {
            // 日ごとの 150 行 (最後は 2024-05-29): 時系列設定ページで 1〜3 日先を選んで学習し、ホーム画面と同じく読み込む
            var sb = new StringBuilder("day,sales\n");
            for (int i = 0; i < 150; i++)
            {
                // Sales follow a rising trend plus a weekly bump: 50 + i + 5 * (i % 7). Row 0
                // gives 50, and row 149 gives 199 + 5 * 2 = 209.
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd},{1}\n", new DateTime(2024, 1, 1).AddDays(i), 50 + i + 5 * (i % 7));
            }
            var tm = NewTraining(project, "series", Write("series.csv", sb.ToString()), "sales", PredictionType.TimelinePrediction);
            // PeriodTo = 3 is applied through the page's Next command, as the settings page would
            // apply it.
            new TrainingTimelineSettingViewModel(tm) { PeriodTo = 3 }.NextCmd.Execute(null);
            Assert.Equal(SodaGuiResult.Success, Run(tm));
            var series = Training.LoadTraining(project, tm.TrainingPath);
            Assert.True(series.LoadCoreObject());

            // 自動で作る予測データ: データの最後の翌日から 3 日、予測のプレビュー (CreatePredictGraphPlots) が読む列 (0: 時刻, 1: 予測値)
            var output = Path.Combine(TempFolder, "forecast.csv");
            // No input path is given, because IsAutoCreatePredictionFile makes PredictionEx build
            // the input itself.
            var auto = NewPrediction(string.Empty, false, false, string.Empty);
            auto.IsAutoCreatePredictionFile = true;
            using (var tokenSrc = new OperationTokenSource())
            {
                Assert.Null(model.PredictionEx(series, auto, output, tokenSrc, (v, st) => { }, false).Result.Item1);
            }
            SodaCoreWrapperUtility.ReadRawData(output, -1, out var headers, out var columns);
            Assert.Equal("Predicted_sales", headers[1]);
            // The forecast must cover the three days right after the last row of the data.
            Assert.Equal(new[] { "2024-05-30", "2024-05-31", "2024-06-01" }, columns[0]);
            // The bounds 150 to 260 leave room around the trend's end value of about 200.
            Assert.All(columns[1], v => Assert.InRange(double.Parse(v, CultureInfo.InvariantCulture), 150, 260));

            // 時刻の列のないファイル: エンジンのメッセージで断られ、予測はしない
            var noTime = Write("no_day.csv", "sales\n210\n215\n220\n225\n230\n235\n240\n245\n");
            var refused = Path.Combine(TempFolder, "refused_series.csv");
            using (var tokenSrc = new OperationTokenSource())
            {
                var ex = Assert.Throws<AggregateException>(() =>
                    model.PredictionEx(series, NewPrediction(noTime, false, false, string.Empty), refused, tokenSrc, (v, st) => { }, false).Wait());
                var core = Assert.IsType<SodaCoreException>(ex.InnerException);
                Assert.Equal((int)SodaResult.SODA_E_COLUMN_NOT_FOUND, core.ErrorCode);
                // The engine's message names the missing column.
                Assert.Contains("day", core.Message);
            }
            Assert.False(File.Exists(refused));
        }

        /// <summary>
        /// データセットから学習したモデル: 予測ウィザードのデータセットのページ (PredictionDatasetFileSelectViewModel と
        /// CustomAnotherFileSelectViewModel) がファイルを入力に割り当て、データセットの処理を予測用に施したファイルから予測する。
        /// </summary>
        [Fact]
        public void DatasetModel_PredictsFromTheFileTheDataSetsProcessRanOn()
        {
            var source = WriteSeparable("set.csv", 0, 150);
            // A custom-mode manager and content builder are created, and the source file is
            // registered with them.
            var manager = new CustomWizardModel().CreateCustomModeManager(SettingManager.CultureName);
            var read = new CustomReadFileModel();
            var builder = read.CreateContentBuilder(manager);
            Assert.True(read.RegisterFileList(manager, builder, new List<ProcessInputFileWrapper> { read.CrateCoreFileFormat(manager, source) }));
            // The dataset lives in its own Dataset-type project and records the source path before
            // saving.
            var dt = new CustomWizardModel().CreateDataset(NewProject("sets", ModelListItemType.Dataset));
            dt.DatasetSourcePathList.Add(source);
            dt.Save();
            using (var token = new OperationTokenSource())
            {
                // Building runs the dataset process and writes its output. LoadCoreObject then
                // loads the result.
                Assert.True(new CustomBuildDatasetModel().BuildDatasetProcess(builder, dt.DatasetPath, token));
            }
            Assert.True(dt.LoadCoreObject());
            // 学習ウィザード (データセットから作成): データセットの設定を読み、設定ページで目的変数 y を選ぶ
            var tm = NewTraining(project, "from-set", dt.DatasetOutputPath, "y");
            tm.ReadDatasetSettingData(dt);
            // The prediction type is set after the dataset settings are read, so binary is the
            // value training uses.
            tm.PredictionType = PredictionType.BinaryClassification;
            Assert.Equal(SodaGuiResult.Success, Run(tm));
            var loaded = Training.LoadTraining(project, tm.TrainingPath);
            Assert.True(loaded.LoadCoreObject());
            Assert.True(loaded.IsCreateFromDataset);
            // The home screen's link to the source dataset is made by hand here.
            loaded.BaseDataset = dt; // ホーム画面が元のデータセットを結びつける

            var select = new CustomAnotherFileSelectModel();
            var content = dt.ProcessContentWrap;
            var input = Input("set-new.csv", 500, 25);
            int index;
            // The input is assigned to slot 0 of the dataset process.
            Assert.True(select.CheckInputFileMatching(content, input, loaded.UsingLeaningModel, true, out index));
            Assert.Equal(0, index);
            // 処理の要る列 x のないファイルは割り当てられない
            Assert.False(select.CheckInputFileMatching(content, Input("set-no-x.csv", 500, 5, withX: false), loaded.UsingLeaningModel, true, out index));

            // 「次へ」: データセットの処理を予測として施す (PredictionDatasetFileSelectViewModel.OnNext)
            var processed = Path.Combine(FileUtility.GetCoreWorkPath(), "DatasetPredictionOutput.csv");
            // The task is polled in 1000 ms waits until it stops timing out, then joined.
            var task = content.ProcessAsync(PathStringListWrapper.FromStringList(new List<string> { input }), PathStringWrapper.FromString(processed), 4u);
            while (task.WaitFor(1000u) == IAsyncTaskProxy.WaitResult.WaitTimeOut)
            {
            }
            task.Join();

            var rows = Predict(NewPrediction(processed, false, true, "id"), Path.Combine(TempFolder, "set-predicted.csv"), loaded);
            // Header plus 25 rows, with ids in input order.
            Assert.Equal(26, rows.Length);
            Assert.Equal(File.ReadAllLines(input).Skip(1).Select(l => l.Split(',')[0]), rows.Skip(1).Select(r => r[0]));
            Assert.InRange(Agreeing(rows, "set-new.csv"), 23, 25);
        }

        /// <summary>
        /// データ結合したモデル: 予測ウィザードのデータ結合ページ (PredictionDataCombineViewModel) と同じく、目的変数のない基のファイルと
        /// 結合するファイルを学習のときの表に入れ、進捗ページのモデルが結合して予測する。
        /// </summary>
        [Fact]
        public void CombinedModel_JoinsTheNewFilesLikeTheTrainingAndPredicts()
        {
            var labelled = WriteSeparable("labelled-c.csv", 0, 150);
            // The base file holds id, color and y, and the file dropped on the page below holds id
            // and x. Only the combined table holds both x and y.
            var tm = NewTraining(project, "combined", Pick(labelled, "c-base.csv", 0, 2, 3), "y");
            var page = new TrainingDataConbiningViewModel(tm, null);
            page.DropCmd.Execute(new[] { Pick(labelled, "c-sub.csv", 0, 1) });
            page.NextCmd.Execute(null);
            // The target and the used columns are set again after the combining step.
            tm.PredictionTargetName = "y";
            tm.TrainingDatas.ForEach(td => td.IsUsed = td.Name != "id");
            SetAutoEvaluation(tm);
            Assert.Equal(SodaGuiResult.Success, Run(tm));
            var loaded = Training.LoadTraining(project, tm.TrainingPath);
            Assert.True(loaded.LoadCoreObject());

            // The new base file has id and color only. Its labelled copy, labelled-c-new.csv,
            // supplies x for the file that is joined in.
            var newBase = Input("c-new.csv", 500, 25, withX: false);
            var newLabelled = Path.Combine(TempFolder, "labelled-c-new.csv");
            loaded.Core.InitDatasetPredictionProc();
            var join = loaded.Core.DatasetPredictPreprocWrap;
            join.Initialize(loaded.Core.DataSetStatistics.GetDataSetConcatInfo());
            // Table 0 is the base table and table 1 is the joined table, in the same order as in
            // training.
            join.AddDataSetToTable(0, join.CreateDataSet(PathStringWrapper.FromString(newBase)));
            var sub = join.CreateDataSet(PathStringWrapper.FromString(Pick(newLabelled, "c-new-sub.csv", 0, 1)));
            // The id-and-x file fits only table 1.
            Assert.Equal(new[] { 1L }, join.FindCompatibleTableIndexes(sub).ToList());
            Assert.True(join.IsCompatibleTable(1, sub));
            join.AddDataSetToTable(1, sub);
            // 結合のキー id のないファイルはどの表にも入らない
            Assert.Empty(join.FindCompatibleTableIndexes(join.CreateDataSet(PathStringWrapper.FromString(Pick(newLabelled, "c-no-key.csv", 1)))).ToList());

            var p = NewPrediction(newBase, false, true, "id");
            // The base file is passed again as the combine base, while it is also the prediction
            // input.
            p.DataCombineBasePredictFilePath = newBase;
            var rows = Predict(p, Path.Combine(TempFolder, "c-predicted.csv"), loaded);
            Assert.Equal(26, rows.Length);
            Assert.Equal("id", rows[0][0]);
            // x appears in the output, so it came from the joined file.
            Assert.Contains("x", rows[0]);
            // 予測は結合した x による (学習データの規則どおり)
            Assert.InRange(Agreeing(rows, "c-new.csv"), 23, 25);
        }

        /// <summary>更新したモデル: 元のモデルの予測を並べて (IsAddOldModelRes) 予測する。</summary>
        [Fact]
        public void UpdatedModel_PredictsWithTheOldModelsResultsBeside()
        {
            // The update learns from rows 150 to 299 only, since IsUseOldLearningData is false.
            var loaded = UpdateAndLoad(project, "updated", training, WriteSeparable("update.csv", 150, 150));
            // The old model is linked as the home screen would link it, so IsAddOldModelRes has a
            // model to take its predictions from.
            loaded.ModelUpdateOldTraining = training; // ホーム画面で更新モデルを選ぶと (ModelSettingModel)

            var p = NewPrediction(Input("u-new.csv", 500, 25), false, false, string.Empty);
            p.IsAddOldModelRes = true;
            var rows = Predict(p, Path.Combine(TempFolder, "u-predicted.csv"), loaded);

            Assert.Equal(26, rows.Length);
            Assert.Contains("Predicted_y", rows[0]);
            // The old model's predictions appear in their own Old_ column beside the new ones.
            Assert.Contains("Old_Predicted_y", rows[0]);
        }
    }
}
