/*
 * Tests for data insights, built by the same steps the wizard and the progress page use and run
 * with the external insight tool. The tests check that a finished insight is found when its
 * project is loaded and that its summary, univariate and multivariate pages can be read. They also
 * check that a missing data file makes the run fail and a cancelled run stops the tool. Other
 * tests cover zip export and import, and the refusal to export an insight with no results or to
 * import a zip with no insight. A generated CSV, in which y follows x closely, gives the
 * assertions known answers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Overlay.DataInsight;
using Xunit;

namespace SodaGui.Tests
{
    using DataInsight = SodaGui.Models.DataInsight;

    /// <summary>
    /// データインサイトの作成 (ウィザードと同じ手順で DataInsight、設定ページ、進捗ページと同じ MkInsightRunCtx、PredictionOneCmd の代役)、
    /// インサイトの取込みと書出し (ModelSettingModel の DataInsightExport / DataInsightImport)。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class InsightJobTests : JobTestBase
    {
        /// <summary>date (週ごと), x, noise, shop, y = 2x + 小さな揺れ。noise と shop は y と関係がない。</summary>
        private string WriteCsv(int rows)
        {
            // The fixed seed 7 gives each run the same numbers, dates and shops.
            var rnd = new Random(7);
            var sb = new StringBuilder("date,x,noise,shop,y\n");
            var shops = new[] { "north", "south", "east" };
            // Each row is one week after the one before, starting at 2023-01-01, so 60 rows run
            // past a full year.
            for (int i = 0; i < rows; i++)
            {
                double x = rnd.NextDouble() * 10;
                // InvariantCulture keeps '.' as the decimal separator on any machine; x lies in
                // [0,10) and y is 2x plus less than 0.5, so y follows x.
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd},{1:0.###},{2:0.###},{3},{4:0.###}\n",
                    new DateTime(2023, 1, 1).AddDays(i * 7), x, rnd.NextDouble(), shops[rnd.Next(3)], 2 * x + rnd.NextDouble() * 0.5);
            }
            return Write("data.csv", sb.ToString());
        }

        /// <summary>
        /// ウィザードの手順: 作成、列の読込みと保存 (PushInsightSettingPage)、設定ページで目的変数 y、noise は使わない、
        /// 時間軸を選べば時間軸の設定ページ (系列なし) を通る。
        /// </summary>
        private DataInsight CreateLikeTheWizard(Project project, int rows, string timeline = "")
        {
            var insight = new DataInsight(project);
            // The insight is created from the CSV, and its columns are loaded and saved before the
            // settings page reads it.
            Assert.True(insight.Create(project, "sales", "", WriteCsv(rows)));
            Assert.True(insight.LoadTrainingData(insight.TrainingDataPath));
            Assert.True(insight.Save());

            var page = new DataInsightSettingViewModel();
            page.SetTraining(insight, null);
            page.PredictionTargetName = "y";
            page.TimelineTargetName = timeline;
            // noise is left out, so the pages later list only date, x, shop and y.
            page.TrainingDataItems.Single(td => td.Name == "noise").IsUsed = false;
            // This carries the IsUsed change into SelectedColumnList, which the run context passes
            // to the tool.
            page.UpdateSelectedColumnsList();
            if (page.CanUseTimeline)
            {
                // Running Next with no series chosen stores the timeline settings in the insight.
                new DataInsightTimeSeriesSettingViewModel(insight).NextCommand.Execute(null);
            }
            return insight;
        }

        /// <summary>進捗ページ (DataInsightWizardViewModel.PushProgressView) と同じく外部ツールの実行を用意する。</summary>
        private static MkInsightRunCtx NewRunCtx(DataInsight insight)
        {
            var ctx = new MkInsightRunCtx();
            ctx.Initialize(insight.TrainingPath);
            // The later check that mkinsight_param.json is gone after the run depends on this
            // flag.
            ctx.AutoDelete = !SettingManager.SaveMkInsightInputParam;
            ctx.SetDataFileInfo(insight.TrainingDataPath, insight.PredictionTargetName, insight.SelectedColumnList);
            // The first test reads summary, univariate and multivariate pages, all from one run in
            // ALL mode.
            ctx.Mode = MkInsightMode.ALL;
            ctx.ColumnsPerPage = DataInsight.ColumnsPerPage;
            // With no timeline chosen, TlInfoCtx is null and the timeline settings are skipped.
            insight.TlInfoCtx?.SetTimelineInfoToMkInsightRunCtx(ctx);
            return ctx;
        }

        /// <summary>
        /// Each file in dir that matches the glob pattern is read as one page of type T, in the
        /// order GetFiles returns.
        /// </summary>
        private static IEnumerable<T> ReadPages<T>(string dir, string pattern) =>
            Directory.GetFiles(dir, pattern).Select(path => JsonConvert.DeserializeObject<T>(File.ReadAllText(path)));

        /// <summary>インサイトの結果ファイル（一ページずつ）を書く。</summary>
        private static void WritePages(string dir)
        {
            // These minimal hand-written pages, one of each kind with ct 0, let export be tested
            // without running the tool; sold is the label column.
            File.WriteAllText(Path.Combine(dir, "0_summary.json"),
                "{\"summary_insights\":{\"selected\":[{\"col\":\"sold\",\"title\":\"target\",\"is_label\":true}]},\"ct\":0}");
            File.WriteAllText(Path.Combine(dir, "0_univariate.json"),
                "{\"univariate_insights\":{\"single_columns\":[{\"col\":\"price\"},{\"col\":\"region\"},{\"col\":\"sold\",\"is_label\":true}]},\"ct\":0}");
            File.WriteAllText(Path.Combine(dir, "0_multivariate.json"),
                "{\"multivariate_insights\":{\"pair_plot\":[{\"title\":\"price x sold\",\"chart_data\":{\"x_col\":\"price\",\"y_col\":\"sold\"}}]},\"ct\":0}");
        }

        /// <summary>
        /// ウィザードの手順 (時間軸 date) で作り、進捗ページと同じく実行して一覧を保存する。
        /// 出来たインサイトはプロジェクトの読込みで見つかり、ページのファイルをインサイトのモデルで読める。
        /// </summary>
        [Fact]
        public void InsightCreatedLikeTheWizard_IsFoundByTheProject_AndItsPagesRead()
        {
            var project = NewProject("insights", ModelListItemType.DataInsight);
            // The insight has 60 rows and uses date as its timeline, so a trend page is also
            // produced.
            var insight = CreateLikeTheWizard(project, 60, "date");
            Assert.Equal(new[] { "date", "x", "noise", "shop", "y" }, insight.TrainingDatas.Select(td => td.Name));
            Assert.Equal(60, insight.TrainingDataRowCount);
            // 時間軸の設定ページが示す系列は、値が 20 種類以下の shop (x は値が多く、y は目的変数)
            Assert.Equal(new[] { "shop" }, insight.TlInfoCtx.GetSeriesCandidateColumnList(null).ToList().Select(c => c.GetColumnName().ToString()));

            using (var ctx = NewRunCtx(insight))
            {
                // The tool must return 0 and report SUCCESS; the insight is then saved, and the
                // output list is gathered and written into the insight folder.
                Assert.Equal(0, ctx.GenerateInsightAsync(CancellationToken.None).Result);
                Assert.Equal(ProcessResult.SUCCESS, ctx.ProcessResult);
                insight.Save();
                ctx.UpdateInsightOutputPathList();
                ctx.SaveInsightList(insight.TrainingPath);
            }

            // 作業フォルダは消え、インサイトのファイルだけが残る
            Assert.False(File.Exists(Path.Combine(insight.TrainingPath, "mkinsight_param.json")));
            // No subfolder is left, so the tool's working output folder was removed.
            Assert.Empty(Directory.GetDirectories(insight.TrainingPath));

            // insight.xml の壊れたインサイトがあっても、ほかのインサイトは一覧に出る
            var broken = Directory.CreateDirectory(Path.Combine(project.ProjectPath, "broken")).FullName;
            foreach (var file in Directory.GetFiles(insight.TrainingPath))
            {
                File.Copy(file, Path.Combine(broken, Path.GetFileName(file)));
            }
            File.WriteAllText(Path.Combine(broken, DataInsight.InfoFileName), "<Insight>");

            // Single() fails if the broken copy is listed or the good insight is missed.
            var found = DataInsight.Load(project, project.ProjectPath).Single();
            Assert.Equal("sales", found.Name);
            Assert.Equal(insight.TrainingPath, found.TrainingPath);
            Assert.True(found.CheckIndispensableFile());

            // y と最も関係のある列は x
            var summary = ReadPages<SummaryInsightModel>(found.TrainingPath, DataInsight.OUTPUT_SUMMARY_JSON_FILE_NAME).Single();
            // Because y is 2x plus small noise, x must be the pair-plot partner chosen for y.
            Assert.Equal("x", summary.SummaryInsights.Selected.First(s => s.InsightType == "pair_plot").ColumnName);
            Assert.Equal("y", summary.SummaryInsights.Selected.First(s => s.IsTargetColumn).ColumnName);

            var columns = ReadPages<UnivariateInsightModel>(found.TrainingPath, DataInsight.OUTPUT_UNIVARIATE_JSON_FILE_NAME)
                .SelectMany(page => page.UnivariateInsights.SingleColumns).ToList();
            // noise is absent because it was switched off on the settings page.
            Assert.Equal(new[] { "date", "x", "shop", "y" }, columns.Select(c => c.ColumnName));
            Assert.True(columns.Single(c => c.ColumnName == "y").IsTargetColumn);
            // Every row has one shop, so the shop counts add up to the 60 rows.
            Assert.Equal(60, columns.Single(c => c.ColumnName == "shop").ChartData.Values.Sum(v => (int)v));

            var plots = ReadPages<MultivariateInsightModel>(found.TrainingPath, DataInsight.OUTPUT_MULTIVARIATE_JSON_FILE_NAME)
                .SelectMany(m => m.MultivariateInsights.PairPlot ?? new List<PairPlot>()).ToList();
            var xy = plots.First(p => p.InsightType == "pair_plot");
            Assert.Equal("scatter", xy.ChartType);
            Assert.Equal("x", xy.PairPlotChart.HorizontalColumnName);
            // There is one scatter point per row: 60.
            Assert.Equal(60, xy.PairPlotChart.HorizontalValues.Count);

            // 時間軸 date: y の月ごとの推移
            var trend = plots.First(p => p.InsightType == "trend");
            Assert.Equal("date", trend.PairPlotChart.LabelCol);
            Assert.Equal("y", trend.PairPlotChart.ValueCol);
            Assert.Equal(trend.PairPlotChart.Labels.Count, trend.PairPlotChart.Values.Count);
            // The first date is 2023-01-01 and the trend is grouped by month, so the first label
            // is 2023-01.
            Assert.Equal("2023-01", trend.PairPlotChart.Labels.First());
        }

        [Fact]
        public void InsightRun_WithMissingDataFile_Fails_AndLeavesNoInsight()
        {
            var project = NewProject("insights", ModelListItemType.DataInsight);
            var insight = CreateLikeTheWizard(project, 10);
            // The data file is deleted after setup, so the run starts without its input.
            File.Delete(insight.TrainingDataPath);

            using (var ctx = NewRunCtx(insight))
            {
                Assert.NotEqual(0, ctx.GenerateInsightAsync(CancellationToken.None).Result);
                Assert.Equal(ProcessResult.FAILURE, ctx.ProcessResult);
                // The failed run leaves no summary output, so SaveInsight throws
                // FileNotFoundException.
                Assert.Throws<FileNotFoundException>(() => ctx.SaveInsight(Path.Combine(TempFolder, "summary.json")));
            }
            Assert.Empty(DataInsight.Load(project, project.ProjectPath));
        }

        [Fact]
        public void InsightRun_Cancelled_StopsTheTool()
        {
            var project = NewProject("insights", ModelListItemType.DataInsight);
            // 20000 rows keep the tool busy long enough for the cancel to arrive while it is still
            // running.
            var insight = CreateLikeTheWizard(project, 20000);
            var progressed = new ManualResetEventSlim();

            using (var ots = new OperationTokenSource())
            using (var ctx = NewRunCtx(insight))
            {
                // The test cancels only after the first progress report, when the tool is known to
                // be running.
                ctx.ProgressChanged += s => progressed.Set();
                var task = ctx.GenerateInsightAsync(ots.GetCancelToken());
                // Wait returns false after 120000 ms (two minutes) without progress, so the test
                // fails instead of hanging.
                Assert.True(progressed.Wait(120000));
                // 進捗ページの中止 (taskCanceled) と同じ
                ots.Cancel();

                // A cancelled run returns -1 and reports CANCELED, and no multivariate page is
                // left in mkinsight_out.
                Assert.Equal(-1, task.Result);
                Assert.Equal(ProcessResult.CANCELED, ctx.ProcessResult);
                Assert.Empty(Directory.GetFiles(Path.Combine(insight.TrainingPath, "mkinsight_out"), DataInsight.OUTPUT_MULTIVARIATE_JSON_FILE_NAME));
            }
        }

        [Fact]
        public void ExportedInsight_ImportsAsANewInsightWithItsPages()
        {
            var project = NewProject("insights", ModelListItemType.DataInsight);
            var insight = new DataInsight(project);
            Assert.True(insight.Create(project, "sales", "", WriteCsv(30)));
            // The insight is marked favourite so the test can check that the import clears this
            // flag and the original keeps it.
            insight.IsFavorite = true;
            insight.Save();
            // The pages are written by hand, so the insight counts as finished without a tool run.
            WritePages(insight.TrainingPath);

            var model = new ModelSettingModel();
            var zip = Path.Combine(TempFolder, "sales_insight.zip");
            // The export ID passed here must come back as the imported insight's ModelExportID.
            Assert.True(model.DataInsightExport(insight, zip, new List<string>(), "EXPORT-1", false));
            Assert.True(File.Exists(zip));

            var importProject = NewProject("imported", ModelListItemType.DataInsight);
            Assert.True(model.DataInsightImport(zip, importProject, out DataInsight imported));

            Assert.Equal("sales", imported.Name);
            Assert.Equal("EXPORT-1", imported.ModelExportID);
            Assert.False(imported.IsFavorite);
            Assert.StartsWith(importProject.ProjectPath, imported.TrainingPath);
            // 書き出すときに元データの絶対パスは名前だけになる
            Assert.True(imported.IsUseRelationPath());
            // The imported folder must be recognised as an insight folder.
            Assert.True(DataInsight.IsTrainingDirectory(imported.TrainingPath));
            var page = JsonConvert.DeserializeObject<UnivariateInsightModel>(File.ReadAllText(Path.Combine(imported.TrainingPath, "0_univariate.json")));
            Assert.Equal(new[] { "price", "region", "sold" }, page.UnivariateInsights.SingleColumns.Select(c => c.ColumnName));
            // 元のインサイトはそのまま
            Assert.True(insight.IsFavorite);
            // The original still holds an absolute path, because the export changed only the copy.
            Assert.True(Path.IsPathRooted(insight.RelationTrainingDataPath));
        }

        [Fact]
        public void InsightWithoutResults_IsNotExported_AndAZipWithoutInsightIsNotImported()
        {
            var project = NewProject("insights", ModelListItemType.DataInsight);
            var insight = new DataInsight(project);
            // No pages are written for this insight, so it has no results.
            insight.Create(project, "unfinished", "", WriteCsv(30));

            var model = new ModelSettingModel();
            var zip = Path.Combine(TempFolder, "unfinished.zip");
            // Export must refuse an insight without result pages.
            Assert.False(model.DataInsightExport(insight, zip, new List<string>(), "EXPORT-2", false));

            // insight.xml しかないパッケージ
            var package = SodaCoreWrapper.ModelPackageWrapper.CreateInstance();
            package.Open(SodaCoreWrapper.PathStringWrapper.FromString(zip), true);
            package.AddItem(SodaCoreWrapper.PathStringWrapper.FromString(""),
                SodaCoreWrapper.PathStringWrapper.FromString(Path.Combine(insight.TrainingPath, DataInsight.InfoFileName)));
            package.Close(true);

            // Import must refuse the zip and leave the out DataInsight null.
            Assert.False(model.DataInsightImport(zip, NewProject("imported", ModelListItemType.DataInsight), out DataInsight imported));
            Assert.Null(imported);
        }
    }
}
