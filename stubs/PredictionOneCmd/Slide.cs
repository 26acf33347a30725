// Stand-in for the external command-line tool PredictionOneCmd: the "slide" command. From the parameter file MkSlideRunCtx writes
// (MkSlideParam: model files, the model detail JSON files, output config, business info) it writes to out_root_dir a slide deck
// summarising the model: "<out_json_name>.json" (the slides as JSON: title and lines), "<out_pptx_name>.md" (the same deck as plain
// Markdown, one "---" between slides; no PowerPoint file) and "<out_status_json_name>.json" (the status of the run).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PredictionOneCmd
{
    internal class SlideCommand
    {
        private readonly Progress progress;

        public SlideCommand(Progress progress)
        {
            this.progress = progress;
        }

        public void Run(string paramPath)
        {
            var p = Program.ReadJsonFile(paramPath);
            var files = p["model_file_info"] as JObject;
            var detail = p["model_detail_info"] as JObject;
            var output = p["output_config"] as JObject;
            if (files == null || detail == null || output == null || string.IsNullOrEmpty((string)output["out_root_dir"]))
            {
                throw new ToolException("The parameter file has no model_file_info, model_detail_info or output_config: " + paramPath);
            }
            string outDir = (string)output["out_root_dir"];
            Directory.CreateDirectory(outDir);
            string statusPath = Path.Combine(outDir, ((string)output["out_status_json_name"] ?? "status") + ".json");
            WriteStatus(statusPath, "processing", null);
            progress.Total = 6;

            try
            {
                var model = Program.ReadJsonFile((string)detail["learn_model_info_path"]);
                var eval = Program.ReadJsonFile((string)detail["eval_result_info_path"]);
                var analysis = Program.ReadJsonFile((string)detail["analysis_result_info_path"]);
                var columns = Program.ReadJsonFile((string)detail["columns_detail_info_path"]);
                var biz = p["model_biz_info"] as JObject ?? new JObject();
                var slides = new JArray();

                // 1. 表紙
                var cover = new List<string>
                {
                    "Target: " + (string)model["target_column"],
                    "Model type: " + (string)model["model_type"],
                };
                cover.AddRange(biz.Properties().Where(x => x.Value.Type == JTokenType.String && !string.IsNullOrEmpty((string)x.Value)).Select(x => x.Name + ": " + (string)x.Value));
                slides.Add(Slide((string)model["name"], cover));
                progress.Step();

                // 2. データ
                var table = DataTable.Read((string)files["train_data_path"], null);
                var data = new List<string>
                {
                    "Training data: " + Path.GetFileName((string)files["train_data_path"]),
                    "Rows: " + table.RowCount.ToString(CultureInfo.InvariantCulture) + ", columns: " + table.Names.Count.ToString(CultureInfo.InvariantCulture),
                };
                var usedCols = (columns["columns"] as JArray ?? new JArray()).Where(c => (bool?)c["used"] ?? true).Select(c => (string)c["name"]).ToList();
                data.Add("Columns used: " + usedCols.Count.ToString(CultureInfo.InvariantCulture) + " (" + string.Join(", ", usedCols.Take(15)) + (usedCols.Count > 15 ? ", ..." : string.Empty) + ")");
                int ti = table.IndexOf((string)model["target_column"]);
                if (ti >= 0)
                {
                    var target = new ColumnData(table.Names[ti], table.Values(ti), null);
                    if (target.Kind == ColKind.Number)
                    {
                        var v = target.PresentNumbers;
                        data.Add("Target: mean " + Stat.Format(Stat.Mean(v)) + ", min " + Stat.Format(v.Min()) + ", max " + Stat.Format(v.Max()));
                    }
                    else
                    {
                        data.Add("Target classes: " + string.Join(", ", target.Frequencies().Take(10).Select(f => f.Key + " " + f.Value.ToString(CultureInfo.InvariantCulture))));
                    }
                }
                slides.Add(Slide("Data", data));
                progress.Step();

                // 3. 精度
                var acc = new List<string>();
                string evalType = (string)files["user_selected_eval_type"];
                if (!string.IsNullOrEmpty(evalType))
                {
                    acc.Add("Evaluation data: " + evalType + (string.IsNullOrEmpty((string)files["eval_condition_string"]) ? string.Empty : " (" + (string)files["eval_condition_string"] + ")"));
                }
                acc.AddRange((eval["metrics"] as JObject ?? new JObject()).Properties().Select(m => m.Name + ": " + Stat.Format((double)m.Value)));
                slides.Add(Slide("Accuracy", acc));
                progress.Step();

                // 4. 影響度
                var inf = (analysis["influences"] as JArray ?? new JArray()).OrderBy(x => (int?)x["rank"] ?? int.MaxValue).Take(10)
                    .Select(x => ((int?)x["rank"] ?? 0).ToString(CultureInfo.InvariantCulture) + ". " + (string)x["col"] + " (" + Stat.Format((double)x["score"]) + ")").ToList();
                slides.Add(Slide("Columns that influence the prediction", inf));
                progress.Step();

                // 5. アドバイス
                var advice = new List<string>();
                string advicePath = (string)files["advice_json_path"];
                if (!string.IsNullOrEmpty(advicePath) && File.Exists(advicePath))
                {
                    foreach (var series in Program.ReadJsonFile(advicePath).Properties())
                    {
                        foreach (var a in series.Value["Contents"] as JArray ?? new JArray())
                        {
                            advice.Add((string)a["id"] + ": " + string.Join(", ", (a["message_values"] as JArray ?? new JArray()).Select(v => (string)v)));
                        }
                    }
                }
                slides.Add(Slide("Advice", advice));
                progress.Step();

                // 出力
                string jsonPath = Path.Combine(outDir, ((string)output["out_json_name"] ?? "content") + ".json");
                File.WriteAllText(jsonPath, new JObject { ["slides"] = slides }.ToString(Formatting.Indented), new UTF8Encoding(false));
                var md = new StringBuilder();
                foreach (var s in slides)
                {
                    if (md.Length > 0)
                    {
                        md.AppendLine().AppendLine("---").AppendLine();
                    }
                    md.AppendLine("# " + (string)s["title"]).AppendLine();
                    foreach (var line in (JArray)s["lines"])
                    {
                        md.AppendLine("- " + (string)line);
                    }
                }
                File.WriteAllText(Path.Combine(outDir, ((string)output["out_pptx_name"] ?? "slide") + ".md"), md.ToString(), new UTF8Encoding(false));
                progress.Step();
                WriteStatus(statusPath, "completed", null);
            }
            catch (Exception e)
            {
                WriteStatus(statusPath, "abandoned", e.Message);
                throw;
            }
        }

        private static JObject Slide(string title, IEnumerable<string> lines) =>
            new JObject { ["title"] = title ?? string.Empty, ["lines"] = new JArray(lines) };

        private static void WriteStatus(string path, string status, string message)
        {
            var o = new JObject { ["status"] = status };
            if (message != null)
            {
                o["message"] = message;
            }
            File.WriteAllText(path, o.ToString(Formatting.None), new UTF8Encoding(false));
        }
    }
}
