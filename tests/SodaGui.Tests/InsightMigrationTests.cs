using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaGui.Models;
using Xunit;

namespace SodaGui.Tests
{
    /// <summary>
    /// 古いインサイト (insight.json 一つ) の移行 (InsightMigrationManager)。
    /// </summary>
    [Collection(SettingManagerCollection.Name)]
    public class InsightMigrationTests : JobTestBase
    {
        /// <summary>4.1.0.0 より前の形式: insight.json 一つに全部のインサイト。</summary>
        private string WriteOldInsight(string appVersion, int columnCount, int pairPlotCount)
        {
            var dir = Path.Combine(TempFolder, "old_" + appVersion);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "insight.xml"),
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><root><Name>old</Name><AppVersion>" + appVersion + "</AppVersion></root>");

            // Only column 0 is flagged is_label. The first test expects that flag to come back as
            // IsTargetColumn on the first column of page 0.
            var singleColumns = new JArray(Enumerable.Range(0, columnCount).Select(i => new JObject
            {
                { "insight_type", "histogram" },
                { "col", "col" + i },
                { "chart_type", "continuous" },
                { "is_label", i == 0 },
            }));
            // Pair plot i plots col0 against col(i+1). Three pair plots therefore give the
            // vertical columns col1, col2 and col3 that the first test checks.
            var pairPlots = new JArray(Enumerable.Range(0, pairPlotCount).Select(i => new JObject
            {
                { "insight_type", "pair_plot" },
                { "title", "col0 x col" + (i + 1) },
                { "chart_type", "scatter" },
                { "chart_data", new JObject { { "x_col", "col0" }, { "y_col", "col" + (i + 1) } } },
            }));
            // The same heatmap goes into both mi_score_heatmap and corr_coef. The second use takes
            // a DeepClone, so each section holds its own copy.
            var heatmap = new JArray(new JObject { { "insight_type", "heatmap" }, { "labels", new JArray("col0", "col1") } });
            var insight = new JObject
            {
                { "summary_insights", new JObject { { "selected", new JArray(new JObject { { "col", "col0" }, { "title", "target" } }) } } },
                { "univariate_insights", new JObject { { "single_columns", singleColumns } } },
                { "multivariate_insights", new JObject { { "mi_score_heatmap", heatmap }, { "corr_coef", heatmap.DeepClone() }, { "pair_plot", pairPlots } } },
            };
            // Written as UTF-8 without a byte order mark.
            File.WriteAllText(Path.Combine(dir, "insight.json"), insight.ToString(), new UTF8Encoding(false));
            return dir;
        }

        /// <summary>
        /// Deserializes a whole page file into the given model type.
        /// </summary>
        private static T Read<T>(string path) => JsonConvert.DeserializeObject<T>(File.ReadAllText(path));

        [Fact]
        public void OldInsight_IsSplitIntoPagesOfTenAndMarkedMigrated()
        {
            // Twelve columns split at ten per page: 0_univariate holds col0 to col9 and
            // 1_univariate holds col10 and col11. The three pair plots become one page.
            var dir = WriteOldInsight("4.0.0.0", 12, 3);
            var xmlPath = Path.Combine(dir, "insight.xml");

            // Execute takes the xml path. The page files are written beside it as
            // <page>_<kind>.json.
            new InsightMigrationManager().Execute(xmlPath);

            var summary = Read<SummaryInsightModel>(Path.Combine(dir, "0_summary.json"));
            Assert.Equal("col0", summary.SummaryInsights.Selected.Single().ColumnName);

            var page0 = Read<UnivariateInsightModel>(Path.Combine(dir, "0_univariate.json"));
            var page1 = Read<UnivariateInsightModel>(Path.Combine(dir, "1_univariate.json"));
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "col" + i), page0.UnivariateInsights.SingleColumns.Select(c => c.ColumnName));
            Assert.Equal(new[] { "col10", "col11" }, page1.UnivariateInsights.SingleColumns.Select(c => c.ColumnName));
            Assert.Equal(1, page1.PageNum);
            Assert.True(page0.UnivariateInsights.SingleColumns[0].IsTargetColumn);

            // 多変量: MI ヒートマップ、相関係数、ペアプロットの順にページが続く
            var mi = Read<MultivariateInsightModel>(Path.Combine(dir, "0_multivariate.json"));
            // Page 1 is the correlation-coefficient page.
            var corr = Read<MultivariateInsightModel>(Path.Combine(dir, "1_multivariate.json"));
            var pairs = Read<MultivariateInsightModel>(Path.Combine(dir, "2_multivariate.json"));
            Assert.NotNull(mi.MultivariateInsights.MiScoreHeatmap);
            Assert.NotNull(corr.MultivariateInsights.CorrCoef);
            // The pair plots come third, so they land on page 2.
            Assert.Equal(2, pairs.PageNum);
            Assert.Equal(new[] { "col1", "col2", "col3" }, pairs.MultivariateInsights.PairPlot.Select(p => p.PairPlotChart.VerticalColumnName));

            var doc = new XmlDocument();
            doc.Load(xmlPath);
            Assert.Equal("True", doc.SelectSingleNode("/root/Migration/Ver_4.1.0.0").InnerText);
        }

        [Fact]
        public void MigratedOrCurrentInsight_IsLeftAlone()
        {
            // 移行済み: 二度目は分割し直さない
            var migrated = WriteOldInsight("4.0.0.0", 3, 1);
            var manager = new InsightMigrationManager();
            manager.Execute(Path.Combine(migrated, "insight.xml"));
            // One page file is removed after the first run. If the second run split again, the
            // file would come back, so its absence shows nothing was redone.
            File.Delete(Path.Combine(migrated, "0_univariate.json"));
            manager.Execute(Path.Combine(migrated, "insight.xml"));
            Assert.False(File.Exists(Path.Combine(migrated, "0_univariate.json")));

            // 4.1.0.0 以降で作ったもの: そもそも分割しない
            var current = WriteOldInsight("4.1.0.0", 3, 1);
            manager.Execute(Path.Combine(current, "insight.xml"));
            // Nothing matches the page pattern, so no univariate page was written for a folder
            // already at 4.1.0.0.
            Assert.Empty(Directory.GetFiles(current, "*_univariate.json"));
        }
    }
}
