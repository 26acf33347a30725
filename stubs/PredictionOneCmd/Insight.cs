// Stand-in for the external command-line tool PredictionOneCmd: the "insight" command. From the parameter file the GUI writes
// (MkInsightParam: output_dir, data_file_info, mode, cols_per_page) it reads the data file and writes, computed from the data,
// "{n}_summary.json" (the columns most related to the target, data quality), "{n}_univariate.json" (per-column statistics,
// distributions, data quality) and, in mode "all", "{n}_multivariate.json" (mutual-information and correlation heat maps,
// pair plots against the target, trends over time when a time column is given), in the shapes the GUI's insight models read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PredictionOneCmd
{
    internal class InsightCommand
    {
        private const int PairsPerPage = 10;
        private const int SummaryPairCount = 5;

        private readonly Progress progress;

        private DataTable table;
        private List<ColumnData> columns;
        private ColumnData target;
        private ColumnData timeline;
        private ColumnData series;
        private string timeUnit;

        public InsightCommand(Progress progress)
        {
            this.progress = progress;
        }

        public void Run(string paramPath)
        {
            var param = Program.ReadJsonFile(paramPath);
            string outDir = (string)param["output_dir"];
            var info = param["data_file_info"] as JObject;
            if (string.IsNullOrEmpty(outDir) || info == null)
            {
                throw new ToolException("The parameter file has no output_dir or data_file_info: " + paramPath);
            }
            string mode = (string)param["mode"] ?? "summary";
            int perPage = (int?)param["cols_per_page"] ?? -1;

            table = DataTable.Read((string)info["data_path"], (string)info["data_file_encoding"]);
            columns = new List<ColumnData>();
            var used = info["used_columns"] as JArray;
            if (used != null && used.Count > 0)
            {
                foreach (var item in used)
                {
                    string name = (string)item["name"];
                    int index = table.IndexOf(name);
                    if (index < 0)
                    {
                        throw new ToolException("The column is not in the data file: " + name);
                    }
                    columns.Add(new ColumnData(name, table.Values(index), (string)item["type"]));
                }
            }
            else
            {
                columns.AddRange(table.Names.Select((n, i) => new ColumnData(n, table.Values(i), null)));
            }

            string targetName = (string)info["target_column"];
            if (!string.IsNullOrEmpty(targetName))
            {
                target = FindOrRead(targetName, null);
            }

            var tl = info["time_series_info"] as JObject;
            if (tl != null && !string.IsNullOrEmpty((string)tl["timeline_column"]))
            {
                timeline = FindOrRead((string)tl["timeline_column"], "date");
                string seriesName = (string)tl["series_column"];
                series = string.IsNullOrEmpty(seriesName) ? null : FindOrRead(seriesName, "string");
                timeUnit = (string)tl["time_unit"] ?? "none";
            }

            Directory.CreateDirectory(outDir);

            var pairs = RankPairs();
            bool all = mode == "all";
            progress.Total = 1 + (all ? columns.Count + pairs.Count + 2 : 0);

            Save(Path.Combine(outDir, "0_summary.json"), BuildSummary(pairs), 0, "summary_insights");
            progress.Step();

            if (!all)
            {
                return;
            }

            var singles = new List<JObject>();
            foreach (var c in columns)
            {
                singles.Add(SingleColumn(c));
                progress.Step();
            }
            int size = perPage > 0 ? perPage : Math.Max(1, singles.Count);
            int page = 0;
            for (int i = 0; i < singles.Count; i += size, page++)
            {
                var body = new JObject { ["single_columns"] = new JArray(singles.Skip(i).Take(size)) };
                Save(Path.Combine(outDir, page + "_univariate.json"), body, page, "univariate_insights");
            }

            page = 0;
            var mi = Heatmap("mi_score_heatmap", columns.Where(c => c.Kind != ColKind.Text && c.Kind != ColKind.Empty).Take(30).ToList(), MiScore);
            progress.Step();
            if (mi != null)
            {
                Save(Path.Combine(outDir, page + "_multivariate.json"), new JObject { ["mi_score_heatmap"] = new JArray(mi) }, page, "multivariate_insights");
                page++;
            }
            var corr = Heatmap("corr_coef", columns.Where(c => c.Kind == ColKind.Number).Take(30).ToList(), (a, b) => Stat.Pearson(a.Numbers, b.Numbers));
            progress.Step();
            if (corr != null)
            {
                Save(Path.Combine(outDir, page + "_multivariate.json"), new JObject { ["corr_coef"] = new JArray(corr) }, page, "multivariate_insights");
                page++;
            }

            var plots = new List<JObject>();
            plots.AddRange(TrendPlots());
            foreach (var p in pairs)
            {
                plots.Add(PairPlot(p));
                progress.Step();
            }
            for (int i = 0; i < plots.Count; i += PairsPerPage, page++)
            {
                var body = new JObject { ["pair_plot"] = new JArray(plots.Skip(i).Take(PairsPerPage)) };
                Save(Path.Combine(outDir, page + "_multivariate.json"), body, page, "multivariate_insights");
            }
        }

        private ColumnData FindOrRead(string name, string typeName)
        {
            var c = columns.FirstOrDefault(x => x.Name == name);
            if (c != null)
            {
                return c;
            }
            int index = table.IndexOf(name);
            if (index < 0)
            {
                throw new ToolException("The column is not in the data file: " + name);
            }
            return new ColumnData(name, table.Values(index), typeName);
        }

        private static void Save(string path, JObject body, int page, string rootName)
        {
            var root = new JObject { [rootName] = body, ["ct"] = page };
            File.WriteAllText(path, root.ToString(Formatting.None), new System.Text.UTF8Encoding(false));
        }

        #region relations

        /// <summary>列の組 (目的変数があれば目的変数との組) と関連の強さ (0〜1)。強い順。</summary>
        private List<Tuple<ColumnData, ColumnData, double>> RankPairs()
        {
            var list = new List<Tuple<ColumnData, ColumnData, double>>();
            var usable = columns.Where(c => c.Kind != ColKind.Text && c.Kind != ColKind.Empty).ToList();
            if (target != null)
            {
                foreach (var c in usable.Where(c => c.Name != target.Name))
                {
                    list.Add(Tuple.Create(c, target, Relation(c, target)));
                }
            }
            else
            {
                for (int i = 0; i < usable.Count; i++)
                {
                    for (int j = i + 1; j < usable.Count; j++)
                    {
                        list.Add(Tuple.Create(usable[i], usable[j], Relation(usable[i], usable[j])));
                    }
                }
                list = list.OrderByDescending(p => p.Item3).Take(20).ToList();
            }
            return list.OrderByDescending(p => p.Item3).ThenBy(p => p.Item1.Name, StringComparer.Ordinal).ToList();
        }

        private static bool IsNumeric(ColumnData c) => c.Kind == ColKind.Number || c.Kind == ColKind.Date;

        private static List<double> NumbersOf(ColumnData c) =>
            c.Kind == ColKind.Date ? c.Dates.Select(d => d.HasValue ? (double)d.Value.Ticks : double.NaN).ToList() : c.Numbers;

        private static double Relation(ColumnData a, ColumnData b)
        {
            if (IsNumeric(a) && IsNumeric(b))
            {
                return Math.Abs(Stat.Pearson(NumbersOf(a), NumbersOf(b)));
            }
            if (!IsNumeric(a) && IsNumeric(b))
            {
                return Stat.CorrelationRatio(a.Raw, NumbersOf(b));
            }
            if (IsNumeric(a) && !IsNumeric(b))
            {
                return Stat.CorrelationRatio(b.Raw, NumbersOf(a));
            }
            return Stat.CramersV(a.Raw, b.Raw);
        }

        /// <summary>離散化した値 (数値は 5 分位, カテゴリは上位 20 とその他, 欠損は空)。</summary>
        private static List<string> Discretize(ColumnData c)
        {
            if (IsNumeric(c))
            {
                var v = NumbersOf(c);
                var present = v.Where(x => !double.IsNaN(x)).ToList();
                var cuts = Enumerable.Range(1, 4).Select(k => Stat.Quantile(present, k / 5.0)).ToList();
                return v.Select(x => double.IsNaN(x) ? string.Empty : cuts.Count(q => x > q).ToString(CultureInfo.InvariantCulture)).ToList();
            }
            var top = new HashSet<string>(c.Frequencies().Take(20).Select(p => p.Key));
            return c.Raw.Select(x => string.IsNullOrWhiteSpace(x) ? string.Empty : top.Contains(x) ? x : "\u0001other").ToList();
        }

        private readonly Dictionary<ColumnData, List<string>> discretized = new Dictionary<ColumnData, List<string>>();

        private double MiScore(ColumnData a, ColumnData b)
        {
            foreach (var c in new[] { a, b })
            {
                if (!discretized.ContainsKey(c))
                {
                    discretized[c] = Discretize(c);
                }
            }
            return Stat.MutualInformation(discretized[a], discretized[b]);
        }

        private static JObject Heatmap(string type, List<ColumnData> cols, Func<ColumnData, ColumnData, double> score)
        {
            if (cols.Count < 2)
            {
                return null;
            }
            var scores = new JArray();
            foreach (var a in cols)
            {
                scores.Add(new JArray(cols.Select(b => Math.Round(score(a, b), 4))));
            }
            return new JObject
            {
                ["insight_type"] = type,
                ["resource_json"] = string.Empty,
                ["scores"] = scores,
                ["labels"] = new JArray(cols.Select(c => c.Name)),
            };
        }

        #endregion

        #region single columns

        private JObject SingleColumn(ColumnData c)
        {
            string insightType, chartType;
            var chart = Distribution(c, out insightType, out chartType);
            return new JObject
            {
                ["insight_type"] = insightType,
                ["resource_json"] = string.Empty,
                ["col"] = c.Name,
                ["basic_info"] = BasicInfo(c),
                ["chart_data"] = chart,
                ["chart_type"] = chartType,
                ["is_label"] = target != null && c.Name == target.Name,
                ["data_quality"] = DataQuality(c),
            };
        }

        private static JObject BasicInfo(ColumnData c)
        {
            var names = new List<string> { "count", "missing", "unique" };
            var values = new List<string> { c.Count.ToString(CultureInfo.InvariantCulture), c.Missing.ToString(CultureInfo.InvariantCulture), c.Unique.ToString(CultureInfo.InvariantCulture) };
            if (c.Kind == ColKind.Number)
            {
                var v = c.PresentNumbers;
                names.AddRange(new[] { "mean", "std", "min", "median", "max" });
                values.AddRange(new[] { Stat.Mean(v), Stat.Std(v), v.Count == 0 ? double.NaN : v.Min(), Stat.Quantile(v, 0.5), v.Count == 0 ? double.NaN : v.Max() }.Select(Stat.Format));
            }
            else if (c.Kind == ColKind.Date)
            {
                var d = c.Dates.Where(x => x.HasValue).Select(x => x.Value).ToList();
                names.AddRange(new[] { "first", "last" });
                values.Add(d.Count == 0 ? string.Empty : d.Min().ToString("s", CultureInfo.InvariantCulture));
                values.Add(d.Count == 0 ? string.Empty : d.Max().ToString("s", CultureInfo.InvariantCulture));
            }
            else if (c.Kind != ColKind.Empty)
            {
                var top = c.Frequencies().FirstOrDefault();
                names.AddRange(new[] { "top", "top_count" });
                values.Add(top.Key ?? string.Empty);
                values.Add(top.Value.ToString(CultureInfo.InvariantCulture));
            }
            return new JObject { ["columns"] = new JArray(names), ["values"] = Nest(new JArray(values)) };
        }

        private JObject Distribution(ColumnData c, out string insightType, out string chartType)
        {
            var labels = new List<string>();
            var counts = new List<int>();
            switch (c.Kind)
            {
            case ColKind.Number:
                {
                    var v = c.PresentNumbers;
                    var distinct = v.Distinct().OrderBy(x => x).ToList();
                    if (distinct.Count <= 10)
                    {
                        insightType = "histogram";
                        chartType = "discrete_histogram";
                        labels.AddRange(distinct.Select(Stat.Format));
                        counts.AddRange(distinct.Select(x => v.Count(y => y == x)));
                    }
                    else
                    {
                        insightType = "histogram";
                        chartType = "continuous_histogram";
                        Histogram(v, 10, labels, counts);
                    }
                    break;
                }
            case ColKind.Date:
                {
                    insightType = "data_distribution";
                    chartType = "line";
                    var d = c.Dates.Where(x => x.HasValue).Select(x => x.Value).ToList();
                    string unit = d.Count == 0 || (d.Max() - d.Min()).TotalDays > 62 ? "month" : "day";
                    foreach (var g in d.GroupBy(x => Period(x, unit)).OrderBy(g => g.Key, StringComparer.Ordinal))
                    {
                        labels.Add(g.Key);
                        counts.Add(g.Count());
                    }
                    break;
                }
            case ColKind.Text:
                insightType = "histogram";
                chartType = "continuous_histogram";
                Histogram(c.Present.Select(s => (double)s.Length).ToList(), 10, labels, counts);
                break;
            case ColKind.Empty:
                insightType = "data_distribution";
                chartType = "none";
                return null;
            default:
                {
                    insightType = "frequency";
                    chartType = "frequency";
                    var freq = c.Frequencies();
                    foreach (var p in freq.Take(20))
                    {
                        labels.Add(p.Key);
                        counts.Add(p.Value);
                    }
                    if (freq.Count > 20)
                    {
                        labels.Add("others");
                        counts.Add(freq.Skip(20).Sum(p => p.Value));
                    }
                    break;
                }
            }
            return new JObject
            {
                ["labels"] = new JArray(labels),
                ["values"] = new JArray(counts),
                ["title"] = c.Kind == ColKind.Text ? "Length of " + c.Name : "Distribution of " + c.Name,
                ["texts"] = Texts("distribution", new[] { new[] { c.Name, c.Count.ToString(CultureInfo.InvariantCulture) } }),
            };
        }

        private static void Histogram(List<double> v, int bins, List<string> labels, List<int> counts)
        {
            if (v.Count == 0)
            {
                return;
            }
            double min = v.Min(), max = v.Max();
            double width = max > min ? (max - min) / bins : 1;
            for (int i = 0; i < bins; i++)
            {
                double lo = min + width * i;
                double hi = i == bins - 1 ? max : lo + width;
                labels.Add(Stat.Format(lo) + " - " + Stat.Format(hi));
                counts.Add(v.Count(x => i == bins - 1 ? x >= lo && x <= hi : x >= lo && x < hi));
                if (max <= min)
                {
                    break;
                }
            }
        }

        /// <summary>要素 1 つの配列 (JArray のコンストラクタは配列を受けると中身を並べるため)。</summary>
        private static JArray Nest(JToken item)
        {
            var a = new JArray();
            a.Add(item);
            return a;
        }

        private static JObject Texts(string key, IEnumerable<string[]> messages)
        {
            return new JObject
            {
                ["keys"] = new JArray(key),
                ["message_values"] = Nest(new JArray(messages.Select(m => new JArray(m)))),
            };
        }

        private static JObject Point(string key, string[] message, string[] tableColumns, object[] tableValues)
        {
            return new JObject
            {
                ["texts"] = Texts(key, new[] { message }),
                ["table"] = new JObject { ["columns"] = new JArray(tableColumns), ["values"] = Nest(new JArray(tableValues)) },
            };
        }

        /// <summary>改善ポイント: 欠損, ID のような列, カテゴリの偏り, 数値の偏り, 外れ値。</summary>
        private static JObject DataQuality(ColumnData c)
        {
            var q = new JObject();
            if (c.Missing > 0)
            {
                q["missing"] = Point("missing", new[] { c.Name, Percent(c.MissingRate) }, new[] { "missing_count", "missing_rate" }, new object[] { c.Missing, Math.Round(c.MissingRate, 4) });
            }
            if (c.Present.Count > 1 && c.Unique == c.Present.Count && c.Kind != ColKind.Date && (c.Kind != ColKind.Number || c.Numbers.All(x => double.IsNaN(x) || x == Math.Floor(x))))
            {
                q["unique"] = Point("unique", new[] { c.Name }, new[] { "unique_count" }, new object[] { c.Unique });
            }
            var top = c.Frequencies().FirstOrDefault();
            double share = c.Present.Count == 0 ? 0 : (double)top.Value / c.Present.Count;
            if (c.Present.Count > 1 && share >= 0.9)
            {
                string key = c.Kind == ColKind.Number ? "num_biased" : "cls_biased";
                q[key] = Point(key, new[] { c.Name, top.Key, Percent(share) }, new[] { "value", "rate" }, new object[] { top.Key, Math.Round(share, 4) });
            }
            if (c.Kind == ColKind.Number)
            {
                var v = c.PresentNumbers;
                double low, high;
                Stat.Fences(v, out low, out high);
                int n = v.Count(x => x < low || x > high);
                if (n > 0)
                {
                    q["outlier"] = Point("outlier", new[] { c.Name, n.ToString(CultureInfo.InvariantCulture) }, new[] { "outlier_count", "lower", "upper" }, new object[] { n, Math.Round(low, 4), Math.Round(high, 4) });
                }
            }
            return q;
        }

        private static string Percent(double r) => (r * 100).ToString("0.#", CultureInfo.InvariantCulture) + "%";

        #endregion

        #region pairs and trends

        private JObject PairPlot(Tuple<ColumnData, ColumnData, double> pair)
        {
            var a = pair.Item1;
            var b = pair.Item2;
            string chartType;
            var chart = PairChart(a, b, out chartType);
            chart["texts"] = Texts("relation_score", new[] { new[] { a.Name, b.Name, Stat.Format(pair.Item3) } });
            return new JObject
            {
                ["insight_type"] = "pair_plot",
                ["resource_json"] = string.Empty,
                ["title"] = a.Name + " - " + b.Name,
                ["chart_type"] = chartType,
                ["chart_data"] = chart,
            };
        }

        private static JObject PairChart(ColumnData a, ColumnData b, out string chartType)
        {
            var chart = new JObject();
            if (IsNumeric(a) && IsNumeric(b))
            {
                chartType = "scatter";
                var x = NumbersOf(a);
                var y = NumbersOf(b);
                var idx = Enumerable.Range(0, x.Count).Where(i => !double.IsNaN(x[i]) && !double.IsNaN(y[i])).ToList();
                var xs = idx.Select(i => x[i]).ToList();
                var ys = idx.Select(i => y[i]).ToList();
                double xl, xh, yl, yh;
                Stat.Fences(xs, out xl, out xh);
                Stat.Fences(ys, out yl, out yh);
                chart["x_col"] = a.Name;
                chart["y_col"] = b.Name;
                chart["x"] = new JArray(xs);
                chart["y"] = new JArray(ys);
                chart["outliers"] = new JArray(xs.Select((v, i) => v < xl || v > xh || ys[i] < yl || ys[i] > yh ? -1 : 1));
                return chart;
            }
            if (!IsNumeric(a) && !IsNumeric(b))
            {
                chartType = "stacked_bar";
                var labels = a.Frequencies().Take(10).Select(p => p.Key).ToList();
                var groups = b.Frequencies().Take(10).Select(p => p.Key).ToList();
                var values = new JArray();
                foreach (var g in groups)
                {
                    values.Add(new JArray(labels.Select(l => Enumerable.Range(0, a.Count).Count(i => a.Raw[i] == l && b.Raw[i] == g))));
                }
                chart["labels"] = new JArray(labels);
                chart["group_labels"] = new JArray(groups);
                chart["values"] = values;
                chart["label_col"] = a.Name;
                chart["group_label_col"] = b.Name;
                return chart;
            }

            // カテゴリごとの数値の平均
            chartType = "bar";
            var cat = IsNumeric(a) ? b : a;
            var num = IsNumeric(a) ? a : b;
            var nums = NumbersOf(num);
            var cats = cat.Frequencies().Take(20).Select(p => p.Key).ToList();
            chart["labels"] = new JArray(cats);
            chart["values"] = new JArray(cats.Select(l => Math.Round(Stat.Mean(Enumerable.Range(0, cat.Count).Where(i => cat.Raw[i] == l && !double.IsNaN(nums[i])).Select(i => nums[i]).ToList()), 4)));
            chart["label_col"] = cat.Name;
            chart["value_col"] = num.Name;
            return chart;
        }

        /// <summary>時刻の列があれば、目的変数 (と数値の列) の期間ごとの平均の推移。系列の列があれば系列ごと。</summary>
        private List<JObject> TrendPlots()
        {
            var list = new List<JObject>();
            if (timeline == null)
            {
                return list;
            }
            var valueCols = new List<ColumnData>();
            if (target != null && target.Kind == ColKind.Number)
            {
                valueCols.Add(target);
            }
            valueCols.AddRange(columns.Where(c => c.Kind == ColKind.Number && c.Name != timeline.Name && (target == null || c.Name != target.Name)).Take(5));
            foreach (var c in valueCols)
            {
                var chart = Trend(c);
                if (chart == null)
                {
                    continue;
                }
                list.Add(new JObject
                {
                    ["insight_type"] = "trend",
                    ["resource_json"] = string.Empty,
                    ["title"] = "Trend of " + c.Name,
                    ["chart_type"] = "line",
                    ["chart_data"] = chart,
                });
            }
            return list;
        }

        private JObject Trend(ColumnData c)
        {
            var rows = Enumerable.Range(0, table.RowCount).Where(i => timeline.Dates[i].HasValue && !double.IsNaN(c.Numbers[i])).ToList();
            if (rows.Count == 0)
            {
                return null;
            }
            string unit = timeUnit;
            if (string.IsNullOrEmpty(unit) || unit == "none")
            {
                double days = (rows.Max(i => timeline.Dates[i].Value) - rows.Min(i => timeline.Dates[i].Value)).TotalDays;
                unit = days > 3 * 365 ? "year" : days > 62 ? "month" : days > 2 ? "day" : "hour";
            }
            var labels = rows.Select(i => Period(timeline.Dates[i].Value, unit)).Distinct().OrderBy(s => s, StringComparer.Ordinal).ToList();
            var chart = new JObject { ["labels"] = new JArray(labels), ["label_col"] = timeline.Name, ["value_col"] = c.Name };
            Func<IEnumerable<int>, JArray> means = sel =>
            {
                var byPeriod = sel.GroupBy(i => Period(timeline.Dates[i].Value, unit)).ToDictionary(g => g.Key, g => g.Average(i => c.Numbers[i]));
                return new JArray(labels.Select(l => byPeriod.ContainsKey(l) ? (double?)Math.Round(byPeriod[l], 4) : null));
            };
            if (series != null)
            {
                var names = series.Frequencies().Take(20).Select(p => p.Key).ToList();
                chart["group_label_col"] = series.Name;
                chart["group_labels"] = new JArray(names);
                chart["values"] = new JArray(names.Select(n => means(rows.Where(i => series.Raw[i] == n))));
            }
            else
            {
                chart["values"] = means(rows);
            }
            chart["texts"] = Texts("trend", new[] { new[] { c.Name, labels.First(), labels.Last() } });
            return chart;
        }

        private static string Period(DateTime d, string unit)
        {
            switch (unit)
            {
            case "year":
                return d.ToString("yyyy", CultureInfo.InvariantCulture);
            case "month":
            case "eom":
                return d.ToString("yyyy-MM", CultureInfo.InvariantCulture);
            case "hour":
                return d.ToString("yyyy-MM-dd HH:00", CultureInfo.InvariantCulture);
            case "minute":
                return d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            default:
                return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
        }

        #endregion

        #region summary

        private JObject BuildSummary(List<Tuple<ColumnData, ColumnData, double>> pairs)
        {
            var selected = new JArray();
            if (target != null)
            {
                string insightType, chartType;
                var chart = Distribution(target, out insightType, out chartType);
                selected.Add(new JObject
                {
                    ["insight_type"] = insightType,
                    ["resource_json"] = string.Empty,
                    ["chart_type"] = chartType,
                    ["chart_data"] = chart,
                    ["col"] = target.Name,
                    ["basic_info"] = BasicInfo(target),
                    ["is_label"] = true,
                    ["data_quality"] = DataQuality(target),
                    ["title"] = "Distribution of " + target.Name,
                });
            }
            foreach (var p in pairs.Take(SummaryPairCount))
            {
                string chartType;
                var chart = PairChart(p.Item1, p.Item2, out chartType);
                chart["texts"] = Texts("relation_score", new[] { new[] { p.Item1.Name, p.Item2.Name, Stat.Format(p.Item3) } });
                chart["title"] = p.Item1.Name + " - " + p.Item2.Name;
                selected.Add(new JObject
                {
                    ["insight_type"] = "pair_plot",
                    ["resource_json"] = string.Empty,
                    ["chart_type"] = chartType,
                    ["chart_data"] = chart,
                    ["col"] = p.Item1.Name,
                    ["basic_info"] = new JObject
                    {
                        ["columns"] = new JArray("column", "related_column", "score"),
                        ["values"] = Nest(new JArray(p.Item1.Name, p.Item2.Name, Stat.Format(p.Item3))),
                    },
                    ["is_label"] = false,
                    ["data_quality"] = new JObject(),
                    ["title"] = p.Item1.Name + " - " + p.Item2.Name,
                });
            }
            foreach (var trend in TrendPlots().Take(1))
            {
                selected.Add(new JObject
                {
                    ["insight_type"] = "trend",
                    ["resource_json"] = string.Empty,
                    ["chart_type"] = "line",
                    ["chart_data"] = trend["chart_data"],
                    ["col"] = (string)trend["chart_data"]["value_col"],
                    ["is_label"] = target != null && (string)trend["chart_data"]["value_col"] == target.Name,
                    ["data_quality"] = new JObject(),
                    ["title"] = (string)trend["title"],
                });
            }

            var quality = new JArray();
            var points = columns.Select(DataQuality).ToList();
            foreach (var key in new[] { "missing", "unique", "cls_biased", "num_biased", "outlier" })
            {
                var hits = points.Select(q => q[key] as JObject).Where(o => o != null).ToList();
                if (hits.Count == 0)
                {
                    continue;
                }
                quality.Add(new JObject
                {
                    ["insight_type"] = key,
                    ["texts"] = new JObject
                    {
                        ["keys"] = new JArray(key),
                        ["message_values"] = Nest(new JArray(hits.Select(h => h["texts"]["message_values"][0][0]))),
                    },
                });
            }

            return new JObject { ["selected"] = selected, ["summary_data_quality"] = quality };
        }

        #endregion
    }
}
