using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaGui.Models;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// データインサイト: DataInsight と MkInsightRunCtx が外部ツール PredictionOneCmd.exe (ビルド出力の stand-in) を動かす。
    /// </summary>
    [Collection(nameof(SettingManagerCollection))]
    public class InsightTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sodagui-insight-" + Guid.NewGuid().ToString("N"));

        public InsightTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>y = 2x + 小さな揺れ。noise と shop は y と関係がない。date は月ごと。</summary>
        private string WriteCsv(int rows)
        {
            var rnd = new Random(7);
            var sb = new StringBuilder("date,x,noise,shop,y\n");
            var shops = new[] { "north", "south", "east" };
            for (int i = 0; i < rows; i++)
            {
                double x = rnd.NextDouble() * 10;
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd},{1:0.###},{2:0.###},{3},{4:0.###}\n",
                    new DateTime(2023, 1, 1).AddDays(i * 7), x, rnd.NextDouble(), shops[rnd.Next(3)], 2 * x + rnd.NextDouble() * 0.5);
            }
            var path = Path.Combine(dir, "data.csv");
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
            return path;
        }

        private DataInsight CreateInsight(string csv)
        {
            var project = new Project { ProjectPath = Path.Combine(dir, "project") };
            var insight = new DataInsight(project);
            insight.Create(project, "insight", string.Empty, csv);
            insight.LoadTrainingData(csv);
            insight.PredictionTargetName = "y";
            insight.SelectedColumnList = insight.OrgColumnList;
            return insight;
        }

        private static MkInsightRunCtx CreateRunCtx(DataInsight insight)
        {
            var ctx = new MkInsightRunCtx();
            ctx.Initialize(insight.TrainingPath);
            ctx.SetDataFileInfo(insight.TrainingDataPath, insight.PredictionTargetName, insight.SelectedColumnList);
            ctx.Mode = MkInsightMode.ALL;
            ctx.ColumnsPerPage = 2;
            return ctx;
        }

        [Fact]
        public void InsightRun_OnSmallCsv_WritesInsightFiles_ThatDataInsightReadsBack()
        {
            var insight = CreateInsight(WriteCsv(60));

            using (var ctx = CreateRunCtx(insight))
            {
                int ret = ctx.GenerateInsightAsync(CancellationToken.None).Result;

                Assert.Equal(0, ret);
                Assert.Equal(ProcessResult.SUCCESS, ctx.ProcessResult);
                insight.Save();
                ctx.UpdateInsightOutputPathList();
                ctx.SaveInsightList(insight.TrainingPath);
            }

            var loaded = DataInsight.Load(insight.Project, insight.Project.ProjectPath).Single();
            Assert.True(loaded.CheckIndispensableFile());

            var summary = JsonConvert.DeserializeObject<SummaryInsightModel>(File.ReadAllText(Path.Combine(loaded.TrainingPath, "0_summary.json")));
            var related = summary.SummaryInsights.Selected.Where(s => s.InsightType == "pair_plot").ToList();
            Assert.Equal("x", related.First().ColumnName);
            Assert.Equal("y", summary.SummaryInsights.Selected.Single(s => s.IsTargetColumn).ColumnName);

            var pages = Directory.GetFiles(loaded.TrainingPath, DataInsight.OUTPUT_UNIVARIATE_JSON_FILE_NAME)
                .Select(p => JsonConvert.DeserializeObject<UnivariateInsightModel>(File.ReadAllText(p))).OrderBy(p => p.PageNum).ToList();
            Assert.Equal(3, pages.Count);
            Assert.All(pages.Take(2), p => Assert.Equal(2, p.UnivariateInsights.SingleColumns.Count));
            var shop = pages.SelectMany(p => p.UnivariateInsights.SingleColumns).Single(c => c.ColumnName == "shop");
            Assert.Equal(60, shop.ChartData.Values.Sum(v => (int)v));
        }

        [Fact]
        public void InsightRun_WritesTheParameterFileTheToolReads()
        {
            var insight = CreateInsight(WriteCsv(30));
            string paramPath = Path.Combine(insight.TrainingPath, "mkinsight_param.json");

            using (var ctx = CreateRunCtx(insight))
            {
                ctx.AutoDelete = false;
                Assert.Equal(0, ctx.GenerateInsightAsync(CancellationToken.None).Result);
            }

            var param = JObject.Parse(File.ReadAllText(paramPath));
            Assert.Equal("all", (string)param["mode"]);
            Assert.Equal(2, (int)param["cols_per_page"]);
            Assert.Equal(insight.TrainingDataPath, (string)param["data_file_info"]["data_path"]);
            Assert.Equal("y", (string)param["data_file_info"]["target_column"]);
            var used = param["data_file_info"]["used_columns"].ToDictionary(c => (string)c["name"], c => (string)c["type"]);
            Assert.Equal(new[] { "date", "x", "noise", "shop", "y" }, used.Keys.ToArray());
            Assert.Equal("float", used["x"]);
            Assert.Equal("string", used["shop"]);
            Assert.False(((JObject)param["data_file_info"]["time_series_info"]).HasValues);
        }

        [Fact]
        public void InsightRun_WithTimeColumn_PassesTimelineAndWritesTrend()
        {
            var insight = CreateInsight(WriteCsv(60));
            insight.TimelineTargetName = "date";
            insight.CreateTimelineInfoContext();
            insight.TlInfoCtx.Initialize(insight.TrainingDataPath, insight.PredictionTargetName, insight.TimelineTargetName, insight.SelectedColumnList);
            insight.TlInfoCtx.CommitSeriesColumn(string.Empty);

            using (var ctx = CreateRunCtx(insight))
            {
                insight.TlInfoCtx.SetTimelineInfoToMkInsightRunCtx(ctx);
                Assert.Equal(0, ctx.GenerateInsightAsync(CancellationToken.None).Result);
                ctx.UpdateInsightOutputPathList();
                ctx.SaveInsightList(insight.TrainingPath);
            }

            var trends = Directory.GetFiles(insight.TrainingPath, DataInsight.OUTPUT_MULTIVARIATE_JSON_FILE_NAME)
                .Select(p => JsonConvert.DeserializeObject<MultivariateInsightModel>(File.ReadAllText(p)))
                .SelectMany(m => m.MultivariateInsights.PairPlot ?? new System.Collections.Generic.List<PairPlot>())
                .Where(p => p.InsightType == "trend").ToList();
            var target = trends.First();
            Assert.Equal("date", target.PairPlotChart.LabelCol);
            Assert.Equal("y", target.PairPlotChart.ValueCol);
            Assert.Equal(target.PairPlotChart.Labels.Count, target.PairPlotChart.Values.Count);
            Assert.Equal("2023-01", target.PairPlotChart.Labels.First());
        }

        [Fact]
        public void InsightRun_WithMissingDataFile_Fails_AndLeavesNoSummary()
        {
            var insight = CreateInsight(WriteCsv(10));

            using (var ctx = CreateRunCtx(insight))
            {
                ctx.SetDataFileInfo(Path.Combine(dir, "gone.csv"), "y", insight.SelectedColumnList);

                int ret = ctx.GenerateInsightAsync(CancellationToken.None).Result;

                Assert.NotEqual(0, ret);
                Assert.Equal(ProcessResult.FAILURE, ctx.ProcessResult);
                Assert.Throws<FileNotFoundException>(() => ctx.SaveInsight(Path.Combine(dir, "summary.json")));
            }
        }

        [Fact]
        public void InsightRun_Cancelled_StopsTheTool()
        {
            var insight = CreateInsight(WriteCsv(20000));
            var progressed = new ManualResetEventSlim();

            using (var cts = new CancellationTokenSource())
            using (var ctx = CreateRunCtx(insight))
            {
                ctx.ProgressChanged += s => progressed.Set();
                var watch = Stopwatch.StartNew();
                var task = ctx.GenerateInsightAsync(cts.Token);
                Assert.True(progressed.Wait(60000));
                cts.Cancel();

                Assert.Equal(-1, task.Result);
                Assert.Equal(ProcessResult.CANCELED, ctx.ProcessResult);
                ctx.UpdateInsightOutputPathList();
                Assert.DoesNotContain(Directory.GetFiles(insight.TrainingPath, "*", SearchOption.AllDirectories), p => p.EndsWith("_multivariate.json", StringComparison.Ordinal));
            }
        }
    }
}
