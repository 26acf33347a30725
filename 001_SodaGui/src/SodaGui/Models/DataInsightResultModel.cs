/*
 * Turns deserialized insight results into lists of InsightCategory cards, each holding graphs,
 * texts and tables in display order. The three public methods cover the summary, single columns
 * and column pairs, and share CreateGraph, CreateTexts, AddBasicInfo and AddDataQuality. Null
 * inputs and null lists are treated as empty, so callers get an empty list rather than an
 * exception. A graph that cannot be built becomes an InsightGraphError entry instead of being
 * dropped, so the card still shows where it belongs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using SodaGui.Properties;
using SodaGui.Utility;

namespace SodaGui.Models
{
    /// <summary>
    /// インサイトのJSON(サマリー、列ごと、列の組)を画面に並べるカード(InsightCategory)に変換するモデル
    /// </summary>
    public class DataInsightResultModel
    {
        /// <summary>
        /// 文章のキーごとの書式
        /// </summary>
        private static readonly Dictionary<string, string> TextFormats = new Dictionary<string, string>
        {
            { "distribution", "{0}: {1} rows." },
            { "missing", "{0}: {1} of the values are missing." },
            { "unique", "{0}: every value is different (an ID-like column)." },
            { "cls_biased", "{0}: the value '{1}' makes up {2} of the rows." },
            { "num_biased", "{0}: the value {1} makes up {2} of the rows." },
            { "outlier", "{0}: {1} values lie outside the box-plot fences." },
            { "relation_score", "{0} and {1}: relation score {2}." },
            { "trend", "{0}: trend from {1} to {2}." },
        };

        /// <summary>
        /// サマリーインサイト(予測対象の分布、予測対象と関係の強い列、推移、データ品質)
        /// </summary>
        public List<InsightCategory> GetSummaryInsight(SummaryInsights summary)
        {
            var list = new List<InsightCategory>();
            if (summary == null)
            {
                return list;
            }

            foreach (var item in summary.Selected ?? new List<SelectedInsight>())
            {
                // Title falls back to the column name when the item has none.
                var category = new InsightCategory
                {
                    Title = item.Title ?? item.ColumnName,
                    ColumnName = item.ColumnName,
                    InsightType = item.InsightType,
                    IsTargetColumn = item.IsTargetColumn,
                };
                var chart = item.MergedChartData;
                if (chart != null)
                {
                    // The chart's own title and value column take priority, falling back to the
                    // item's title and column name.
                    category.Contents.Add(CreateGraph(item.ChartType, chart.Title ?? item.Title, chart.Labels, chart.Values, chart.GroupLabels,
                        chart.HorizontalColumnName, chart.VerticalColumnName, chart.HorizontalValues, chart.VerticalValues, chart.Outliers, chart.ValueCol ?? item.ColumnName));
                    category.Contents.AddRange(CreateTexts(chart.Texts));
                }
                // Card order for summary items: graph, its texts, basic info table, then data
                // quality texts and tables.
                AddBasicInfo(category, item.BasicInfo);
                AddDataQuality(category, item.DataQuality);
                list.Add(category);
            }

            // All summary data-quality texts are gathered into one extra card placed last, and
            // only when there is at least one entry.
            var quality = summary.SummaryDataQuality ?? new List<SummaryDataQuality>();
            if (quality.Any())
            {
                var category = new InsightCategory { Title = Resources.IDS_InsightResult_NotesOnData, InsightType = "summary_data_quality" };
                foreach (var q in quality)
                {
                    category.Contents.AddRange(CreateTexts(q.Texts));
                }
                list.Add(category);
            }

            return list;
        }

        /// <summary>
        /// 列ごとのインサイト(基本情報、分布、データ品質)
        /// </summary>
        public List<InsightCategory> GetUnivariateInsight(UnivariateInsights univariate)
        {
            var list = new List<InsightCategory>();
            foreach (var column in univariate?.SingleColumns ?? new List<SingleColumns>())
            {
                var category = new InsightCategory
                {
                    Title = column.ColumnName,
                    ColumnName = column.ColumnName,
                    InsightType = column.InsightType,
                    IsTargetColumn = column.IsTargetColumn,
                };
                // Unlike the summary, single-column cards put the basic info table before the
                // graph.
                AddBasicInfo(category, column.BasicInfo);
                var chart = column.ChartData;
                if (chart != null)
                {
                    category.Contents.Add(CreateGraph(column.ChartType, chart.Title, chart.Labels, chart.Values, null, null, null, null, null, null, column.ColumnName));
                    category.Contents.AddRange(CreateTexts(chart.Texts));
                }
                AddDataQuality(category, column.DataQuality);
                list.Add(category);
            }
            return list;
        }

        /// <summary>
        /// 列の組のインサイト(相互情報量と相関係数のヒートマップ、ペアプロット、推移)
        /// </summary>
        public List<InsightCategory> GetMultivariateInsight(MultivariateInsights multivariate)
        {
            var list = new List<InsightCategory>();
            if (multivariate == null)
            {
                return list;
            }

            // Mutual-information heatmaps come first, then correlation ones, one card each; the
            // title depends only on whether InsightType is "corr_coef".
            foreach (var heatmap in (multivariate.MiScoreHeatmap ?? new List<MiScoreHeatmap>()).Concat(multivariate.CorrCoef ?? new List<MiScoreHeatmap>()))
            {
                var title = heatmap.InsightType == "corr_coef" ? Resources.IDS_InsightResult_CorCoef : Resources.IDS_InsightResult_CorScore;
                var category = new InsightCategory { Title = title, InsightType = heatmap.InsightType };
                category.Contents.Add(CreateHeatmap(heatmap));
                list.Add(category);
            }

            foreach (var plot in multivariate.PairPlot ?? new List<PairPlot>())
            {
                var category = new InsightCategory { Title = plot.Title, InsightType = plot.InsightType };
                var chart = plot.PairPlotChart;
                if (chart != null)
                {
                    // The card's column name is the horizontal column, or LabelCol when there is
                    // none; a plot without chart data still yields a card with just its title.
                    category.ColumnName = chart.HorizontalColumnName ?? chart.LabelCol;
                    category.Contents.Add(CreateGraph(plot.ChartType, plot.Title, chart.Labels, chart.Values, chart.GroupLabels,
                        chart.HorizontalColumnName, chart.VerticalColumnName, chart.HorizontalValues, chart.VerticalValues, chart.Outliers, chart.ValueCol));
                    category.Contents.AddRange(CreateTexts(chart.Texts));
                }
                list.Add(category);
            }
            return list;
        }

        /// <summary>
        /// インサイトの文章(キーごとの書式に値を入れたもの)
        /// </summary>
        public static List<InsightText> CreateTexts(Texts texts)
        {
            var list = new List<InsightText>();
            if (texts?.Keys == null || texts.MessageValues == null)
            {
                return list;
            }

            // Keys and MessageValues are parallel lists; surplus entries in the longer one are
            // ignored. Each key can carry several value sets, and each set produces one text.
            for (int i = 0; i < texts.Keys.Count && i < texts.MessageValues.Count; i++)
            {
                var key = texts.Keys[i];
                string format;
                // An unknown key leaves format null.
                TextFormats.TryGetValue(key, out format);
                foreach (var values in texts.MessageValues[i] ?? new List<List<string>>())
                {
                    var args = (values ?? new List<string>()).Cast<object>().ToArray();
                    string text;
                    try
                    {
                        // Example: key "missing" with values ["Age", "12%"] gives "Age: 12% of the
                        // values are missing."; a key without a format, or values too few for its
                        // placeholders (so string.Format throws), fall back to "key: a, b".
                        text = format == null ? key + ": " + string.Join(", ", args) : string.Format(CultureInfo.CurrentCulture, format, args);
                    }
                    catch (FormatException)
                    {
                        text = key + ": " + string.Join(", ", args);
                    }
                    list.Add(new InsightText { Key = key, Text = text });
                }
            }
            return list;
        }

        /// <summary>
        /// Adds a table only when both the column names and the row values are present.
        /// </summary>
        private static void AddBasicInfo(InsightCategory category, BasicInfo info)
        {
            if (info?.Columns == null || info.Values == null)
            {
                return;
            }
            category.Contents.Add(new InsightTable { Title = Resources.IDS_InsightResult_BasicInfo, Columns = info.Columns, Rows = info.Values });
        }

        private static void AddDataQuality(InsightCategory category, Dictionary<string, ImprovementPoint> quality)
        {
            // Each quality entry adds its texts and at most one table, in the dictionary's
            // enumeration order.
            foreach (var point in quality ?? new Dictionary<string, ImprovementPoint>())
            {
                category.Contents.AddRange(CreateTexts(point.Value?.Texts));
                var table = point.Value?.Table;
                // Only a JSON array of rows becomes a table: a nested array becomes a row of cell
                // strings, a scalar becomes a one-cell row; e.g. [[1,"a"],5] gives ["1","a"] and
                // ["5"].
                if (table?.Columns != null && table.Values is JArray rows)
                {
                    category.Contents.Add(new InsightTable
                    {
                        Title = GetDataQualityTitle(point.Key),
                        Columns = table.Columns,
                        Rows = rows.Select(r => r is JArray cells ? cells.Select(c => c.ToString()).ToList() : new List<string> { r.ToString() }).ToList(),
                    });
                }
            }
        }

        /// <summary>
        /// Any key other than missing, unique or outlier, such as the biased keys, gets the biased
        /// title.
        /// </summary>
        private static string GetDataQualityTitle(string key)
        {
            switch (key)
            {
            case "missing":
                return Resources.IDS_InsightResult_DataQuality_Missing;
            case "unique":
                return Resources.IDS_InsightResult_DataQuality_Unique;
            case "outlier":
                return Resources.IDS_InsightResult_DataQuality_Outlier;
            default:
                return Resources.IDS_InsightResult_DataQuality_Biased;
            }
        }

        private static InsightHeatmapTable CreateHeatmap(MiScoreHeatmap heatmap)
        {
            var scores = heatmap.Scores ?? new List<List<double>>();
            var labels = heatmap.Labels ?? new List<string>();
            // The largest absolute score scales every cell: for [[1,-0.5],[0.25,0]] the max is 1,
            // so -0.5 gets intensity 0.5. With no cells or all zeros the max is 0 and every
            // intensity is 0, avoiding division by zero.
            double max = scores.SelectMany(r => r).Select(Math.Abs).DefaultIfEmpty(0).Max();
            return new InsightHeatmapTable
            {
                Title = heatmap.InsightType == "corr_coef" ? Resources.IDS_InsightResult_CorrelationCoefficientMessage : Resources.IDS_InsightResult_CorrelationSocreMessage,
                Labels = labels,
                Rows = scores.Select((row, i) => new InsightHeatmapRow
                {
                    Label = i < labels.Count ? labels[i] : string.Empty,
                    Cells = row.Select(v => new InsightHeatmapCell { Value = v, Intensity = max > 0 ? Math.Abs(v) / max : 0 }).ToList(),
                }).ToList(),
            };
        }

        /// <summary>
        /// グラフの種類に応じたグラフ(作れない時は InsightGraphError)
        /// </summary>
        private static InsightContentBase CreateGraph(string chartType, string title, List<string> labels, JToken values, List<string> groupLabels,
            string xCol, string yCol, List<double> xs, List<double> ys, List<int> outliers, string seriesName)
        {
            // Every path that does not return a built graph (missing data, a failed setup, chart
            // type "none", or an exception, which is logged) ends in InsightGraphError.
            try
            {
                switch (chartType)
                {
                case "scatter":
                    {
                        if (xs == null || ys == null)
                        {
                            break;
                        }
                        var scatter = new InsightScatterGraph { HorizontalLabel = xCol, VerticalLabel = yCol };
                        // Without outlier data, a list of 1s as long as xs is passed.
                        scatter.SetupGraph(xs, ys, outliers ?? Enumerable.Repeat(1, xs.Count).ToList());
                        // Success is judged by SetupGraph having produced a series collection.
                        if (scatter.ScatterSeriesCollection != null)
                        {
                            return scatter;
                        }
                        break;
                    }
                case "line":
                    {
                        var line = new InsightLineGraph { Title = title };
                        // A nested array becomes one series per inner array, named by groupLabels
                        // or a single series name; a flat array becomes one series named
                        // seriesName.
                        bool ok = values is JArray arr && arr.Any() && arr.First is JArray
                            ? line.SetupGraph(arr.Select(ToDoubles).ToList(), labels, groupLabels ?? new List<string> { seriesName ?? string.Empty })
                            : line.SetupGraph(ToDoubles(values), labels, seriesName ?? string.Empty);
                        if (ok)
                        {
                            return line;
                        }
                        break;
                    }
                case "none":
                    break;
                // Any other or null chart type draws bars. Grouped bars without groupLabels pass
                // an empty name list, which fails InsightBarGraph's name-count check and yields an
                // error entry.
                default:
                    {
                        var bar = new InsightBarGraph { Title = title };
                        bool ok = values is JArray arr && arr.Any() && arr.First is JArray
                            ? bar.SetupGraph(arr.Select(ToDoubles).ToList(), labels, groupLabels ?? new List<string>())
                            : bar.SetupGraph(ToDoubles(values), labels, seriesName ?? string.Empty);
                        if (ok)
                        {
                            return bar;
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("[Error] DataInsightResultModel CreateGraph Error=" + ex.Message);
            }
            return new InsightGraphError();
        }

        private static List<double> ToDoubles(JToken token)
        {
            // JSON nulls become NaN and a non-array token gives an empty list; an element that
            // cannot be read as a double throws, which CreateGraph's catch turns into an error
            // entry.
            return (token as JArray ?? new JArray()).Select(v => v.Type == JTokenType.Null ? double.NaN : v.Value<double>()).ToList();
        }
    }
}
