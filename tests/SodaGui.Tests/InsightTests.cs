using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// データインサイト: MkInsightRunCtx が外部ツール PredictionOneCmd.exe (ビルド出力の stand-in) を動かし、GUI のインサイトのモデルが結果を読む。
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

        /// <summary>DataInsight.LoadTrainingData と同じく SodaCoreWrapperInsight で列を読み、インサイトの出力先フォルダを作る。</summary>
        private ColumnListWrapper ReadColumns(SodaCoreWrapperInsight core, string csv)
        {
            Directory.CreateDirectory(outDir);
            return core.GetColumnListFromDataFile(csv);
        }

        private string outDir => Path.Combine(dir, "insight");

        private MkInsightRunCtx CreateRunCtx(string csv, ColumnListWrapper columns)
        {
            var ctx = new MkInsightRunCtx();
            ctx.Initialize(outDir);
            ctx.SetDataFileInfo(csv, "y", columns);
            ctx.Mode = MkInsightMode.ALL;
            ctx.ColumnsPerPage = 2;
            return ctx;
        }

        [Fact]
        public void InsightRun_OnSmallCsv_WritesInsightFiles_ThatTheInsightModelsReadBack()
        {
            string csv = WriteCsv(60);
            var core = new SodaCoreWrapperInsight();

            using (var ctx = CreateRunCtx(csv, ReadColumns(core, csv)))
            {
                int ret = ctx.GenerateInsightAsync(CancellationToken.None).Result;

                Assert.Equal(0, ret);
                Assert.Equal(ProcessResult.SUCCESS, ctx.ProcessResult);
                ctx.UpdateInsightOutputPathList();
                ctx.SaveInsightList(outDir);
            }

            // 作業フォルダは消え、インサイトのファイルだけが残る
            Assert.False(File.Exists(Path.Combine(outDir, "mkinsight_param.json")));
            Assert.Empty(Directory.GetDirectories(outDir));

            var summary = JsonConvert.DeserializeObject<SummaryInsightModel>(File.ReadAllText(Path.Combine(outDir, "0_summary.json")));
            var related = summary.SummaryInsights.Selected.Where(s => s.InsightType == "pair_plot").ToList();
            Assert.Equal("x", related.First().ColumnName);
            Assert.Equal("y", summary.SummaryInsights.Selected.Single(s => s.IsTargetColumn).ColumnName);

            var pages = Directory.GetFiles(outDir, "*_univariate.json")
                .Select(p => JsonConvert.DeserializeObject<UnivariateInsightModel>(File.ReadAllText(p))).OrderBy(p => p.PageNum).ToList();
            Assert.Equal(3, pages.Count);
            Assert.All(pages.Take(2), p => Assert.Equal(2, p.UnivariateInsights.SingleColumns.Count));
            var shop = pages.SelectMany(p => p.UnivariateInsights.SingleColumns).Single(c => c.ColumnName == "shop");
            Assert.Equal(60, shop.ChartData.Values.Sum(v => (int)v));

            var pairs = Directory.GetFiles(outDir, "*_multivariate.json")
                .Select(p => JsonConvert.DeserializeObject<MultivariateInsightModel>(File.ReadAllText(p)))
                .SelectMany(m => m.MultivariateInsights.PairPlot ?? new List<PairPlot>()).ToList();
            var xy = pairs.First();
            Assert.Equal("scatter", xy.ChartType);
            Assert.Equal("x", xy.PairPlotChart.HorizontalColumnName);
            Assert.Equal(60, xy.PairPlotChart.HorizontalValues.Count);
        }

        [Fact]
        public void InsightRun_WritesTheParameterFileTheToolReads()
        {
            string csv = WriteCsv(30);
            string paramPath = Path.Combine(outDir, "mkinsight_param.json");
            var columns = ReadColumns(new SodaCoreWrapperInsight(), csv);
            // 列の一覧 (DataInsight.LoadTrainingData が作る TrainingData) で date は日付
            Assert.Equal(TrainingDataType.Date, new TrainingData(columns.GetAt(0)).DataType);

            using (var ctx = CreateRunCtx(csv, columns))
            {
                ctx.AutoDelete = false;
                Assert.Equal(0, ctx.GenerateInsightAsync(CancellationToken.None).Result);
            }

            var param = JObject.Parse(File.ReadAllText(paramPath));
            Assert.Equal("all", (string)param["mode"]);
            Assert.Equal(2, (int)param["cols_per_page"]);
            Assert.Equal(csv, (string)param["data_file_info"]["data_path"]);
            Assert.Equal("y", (string)param["data_file_info"]["target_column"]);
            var used = param["data_file_info"]["used_columns"].ToDictionary(c => (string)c["name"], c => (string)c["type"]);
            Assert.Equal(new[] { "date", "x", "noise", "shop", "y" }, used.Keys.ToArray());
            Assert.Equal("date", used["date"]);
            Assert.Equal("float", used["x"]);
            Assert.Equal("string", used["shop"]);
            Assert.False(((JObject)param["data_file_info"]["time_series_info"]).HasValues);
            Assert.True(File.Exists(Path.Combine(outDir, "mkinsight_out", "0_summary.json")));
        }

        [Fact]
        public void InsightRun_WithTimeColumn_PassesTimelineAndWritesTrend()
        {
            string csv = WriteCsv(60);
            var core = new SodaCoreWrapperInsight();
            var columns = ReadColumns(core, csv);
            var tlInfo = core.CreateTimelineInfoCtx();
            tlInfo.Initialize(csv, "y", "date", columns);
            tlInfo.CommitSeriesColumn(string.Empty);

            using (var ctx = CreateRunCtx(csv, columns))
            {
                tlInfo.SetTimelineInfoToMkInsightRunCtx(ctx);
                Assert.Equal(0, ctx.GenerateInsightAsync(CancellationToken.None).Result);
                ctx.UpdateInsightOutputPathList();
                ctx.SaveInsightList(outDir);
            }

            var trend = Directory.GetFiles(outDir, "*_multivariate.json")
                .Select(p => JsonConvert.DeserializeObject<MultivariateInsightModel>(File.ReadAllText(p)))
                .SelectMany(m => m.MultivariateInsights.PairPlot ?? new List<PairPlot>())
                .First(p => p.InsightType == "trend");
            Assert.Equal("date", trend.PairPlotChart.LabelCol);
            Assert.Equal("y", trend.PairPlotChart.ValueCol);
            Assert.Equal(trend.PairPlotChart.Labels.Count, trend.PairPlotChart.Values.Count);
            Assert.Equal("2023-01", trend.PairPlotChart.Labels.First());
        }

        [Fact]
        public void InsightRun_WithMissingDataFile_Fails_AndLeavesNoSummary()
        {
            string csv = WriteCsv(10);

            using (var ctx = CreateRunCtx(csv, ReadColumns(new SodaCoreWrapperInsight(), csv)))
            {
                File.Delete(csv);

                int ret = ctx.GenerateInsightAsync(CancellationToken.None).Result;

                Assert.NotEqual(0, ret);
                Assert.Equal(ProcessResult.FAILURE, ctx.ProcessResult);
                Assert.Throws<FileNotFoundException>(() => ctx.SaveInsight(Path.Combine(dir, "summary.json")));
            }
        }

        [Fact]
        public void InsightRun_Cancelled_StopsTheTool()
        {
            string csv = WriteCsv(20000);
            var progressed = new ManualResetEventSlim();

            using (var cts = new CancellationTokenSource())
            using (var ctx = CreateRunCtx(csv, ReadColumns(new SodaCoreWrapperInsight(), csv)))
            {
                ctx.AutoDelete = false;
                ctx.ProgressChanged += s => progressed.Set();
                var task = ctx.GenerateInsightAsync(cts.Token);
                Assert.True(progressed.Wait(120000));
                cts.Cancel();

                Assert.Equal(-1, task.Result);
                Assert.Equal(ProcessResult.CANCELED, ctx.ProcessResult);
                Assert.Empty(Directory.GetFiles(Path.Combine(outDir, "mkinsight_out"), "*_multivariate.json"));
            }
        }
    }
}
