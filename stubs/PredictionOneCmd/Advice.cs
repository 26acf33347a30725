// Stand-in for the external command-line tool PredictionOneCmd: the "advice" command. From the parameter file DaaRunParamBuilder
// writes (model type, target, data files, metrics, top influences) it checks plain rules against the metrics and the training data
// (few rows, low, good or suspiciously high accuracy, one dominant column, an imbalanced target, many missing values, few columns) and
// writes the advice JSON the GUI reads: { "<target>": { "Contents": [ { "id", "advice_ver", "message_values" } ], "ab_test_type": "" } }.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PredictionOneCmd
{
    internal class AdviceCommand
    {
        private const string AdviceVersion = "1";

        public void Run(string inputPath, string outputPath)
        {
            var p = Program.ReadJsonFile(inputPath);
            string modelType = (string)p["model_type"] ?? string.Empty;
            string targetName = (string)p["target_column"] ?? string.Empty;
            var metrics = (p["metrics"] as JObject ?? new JObject()).Properties().ToDictionary(x => x.Name, x => (double)x.Value);
            var influences = (p["influences"] as JArray ?? new JArray()).Select(x => Tuple.Create((string)x["col"], (double)x["score"]))
                .OrderByDescending(x => x.Item2).ToList();
            var used = (p["used_columns"] as JArray ?? new JArray()).Select(x => (string)x).ToList();

            var table = DataTable.Read((string)p["train_data_path"], null);
            var advice = new JArray();
            Action<string, string[]> add = (id, values) =>
                advice.Add(new JObject { ["id"] = id, ["advice_ver"] = AdviceVersion, ["message_values"] = new JArray(values) });

            if (table.RowCount < 1000)
            {
                add("few_rows", new[] { table.RowCount.ToString(CultureInfo.InvariantCulture) });
            }

            string metricName;
            double score = MainMetric(modelType, metrics, out metricName);
            double lowBound = modelType == "binary" ? 0.7 : modelType == "multi" ? 0.6 : 0.5;
            if (!double.IsNaN(score) && score < lowBound)
            {
                add("low_accuracy", new[] { metricName, Stat.Format(score) });
            }
            if (!double.IsNaN(score) && score >= 0.99)
            {
                add("suspicious_accuracy", new[] { metricName, Stat.Format(score), influences.Count > 0 ? influences[0].Item1 : string.Empty });
            }
            else if (!double.IsNaN(score) && score >= lowBound)
            {
                add("good_accuracy", new[] { metricName, Stat.Format(score) });
            }

            double total = influences.Sum(x => Math.Abs(x.Item2));
            if (influences.Count > 1 && total > 0 && Math.Abs(influences[0].Item2) / total >= 0.5)
            {
                add("dominant_feature", new[] { influences[0].Item1, Percent(Math.Abs(influences[0].Item2) / total) });
            }

            int ti = table.IndexOf(targetName);
            if ((modelType == "binary" || modelType == "multi") && ti >= 0)
            {
                var target = new ColumnData(targetName, table.Values(ti), "string");
                var rare = target.Frequencies().LastOrDefault();
                double share = target.Present.Count == 0 ? 0 : (double)rare.Value / target.Present.Count;
                if (rare.Key != null && share < 0.1)
                {
                    add("imbalanced_target", new[] { rare.Key, Percent(share) });
                }
            }

            var features = (used.Count > 0 ? used : table.Names).Where(n => n != targetName).ToList();
            var missing = features.Where(n => table.IndexOf(n) >= 0)
                .Select(n => new ColumnData(n, table.Values(table.IndexOf(n)), null)).Where(c => c.MissingRate > 0.2).Select(c => c.Name).ToList();
            if (missing.Count > 0)
            {
                add("missing_values", new[] { string.Join(", ", missing) });
            }
            if (features.Count < 3)
            {
                add("few_features", new[] { features.Count.ToString(CultureInfo.InvariantCulture) });
            }

            var result = new JObject
            {
                [targetName] = new JObject { ["Contents"] = advice, ["ab_test_type"] = string.Empty },
            };
            string dir = Path.GetDirectoryName(Path.GetFullPath(outputPath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(outputPath, result.ToString(Formatting.Indented), new System.Text.UTF8Encoding(false));
        }

        private static double MainMetric(string modelType, Dictionary<string, double> metrics, out string name)
        {
            var order = modelType == "binary" ? new[] { "AUC", "Accuracy" } : modelType == "multi" ? new[] { "Accuracy", "F_measureAvg" } : new[] { "RSquared" };
            foreach (var key in order)
            {
                double v;
                if (metrics.TryGetValue(key, out v))
                {
                    name = key;
                    return v;
                }
            }
            name = string.Empty;
            return double.NaN;
        }

        private static string Percent(double r) => (r * 100).ToString("0.#", CultureInfo.InvariantCulture) + "%";
    }
}
