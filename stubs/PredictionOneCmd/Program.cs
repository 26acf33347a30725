// Stand-in for the external command-line tool PredictionOneCmd.exe that the GUI starts beside SodaGui.exe
// (FileUtility.GetPredictionOneCmdPath()). Commands, each driven by a JSON parameter file the GUI writes:
//   insight --input "<MkInsightParam json>"                   data insight files (see Insight.cs)
//   slide   --input "<MkSlideParam json>"                     a slide deck summarising a model (see Slide.cs)
//   advice  --input "<DaaRunParam json>" --output "<json>"    accuracy advice for a trained model (see Advice.cs)
// Progress goes to stdout as one JSON object a line: {"status":"processing"|"completed"|"abandoned", "estimated_time",
// "elapsed_time", "remain_time" (milliseconds), "message"}. Exit code 0 on success, 1 on an error (message on stderr), 2 on bad usage.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PredictionOneCmd
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                options[args[i]] = args[i + 1];
            }

            string command = args.Length > 0 ? args[0] : string.Empty;
            string input;
            options.TryGetValue("--input", out input);
            if (string.IsNullOrEmpty(input) || (command != "insight" && command != "slide" && command != "advice"))
            {
                Console.Error.WriteLine("usage: PredictionOneCmd insight|slide --input <json> | advice --input <json> --output <json>");
                return 2;
            }

            var progress = new Progress();
            try
            {
                switch (command)
                {
                case "insight":
                    new InsightCommand(progress).Run(input);
                    break;
                case "slide":
                    new SlideCommand(progress).Run(input);
                    break;
                case "advice":
                    string output;
                    if (!options.TryGetValue("--output", out output) || string.IsNullOrEmpty(output))
                    {
                        Console.Error.WriteLine("advice: --output is required");
                        return 2;
                    }
                    new AdviceCommand().Run(input, output);
                    break;
                }
                progress.Done();
                return 0;
            }
            catch (Exception e) when (e is ToolException || e is IOException || e is JsonException || e is UnauthorizedAccessException || e is FormatException)
            {
                progress.Fail(e.Message);
                Console.Error.WriteLine("PredictionOneCmd " + command + ": " + e.Message);
                return 1;
            }
        }

        /// <summary>JSON のパラメータファイルを読みます。</summary>
        public static JObject ReadJsonFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new ToolException("The parameter file does not exist: " + path);
            }
            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (JsonException e)
            {
                throw new ToolException("The parameter file is not valid JSON: " + path + " (" + e.Message + ")");
            }
        }
    }

    /// <summary>進捗を標準出力に 1 行ずつ JSON で書きます。</summary>
    internal class Progress
    {
        private readonly Stopwatch watch = Stopwatch.StartNew();
        private int done;

        public int Total { get; set; } = 1;

        public void Step()
        {
            done++;
            long elapsed = watch.ElapsedMilliseconds;
            long estimated = done >= Total ? elapsed : (long)(elapsed * (double)Total / Math.Max(1, done));
            Write("processing", estimated, elapsed, null);
        }

        public void Done()
        {
            long elapsed = watch.ElapsedMilliseconds;
            Write("completed", elapsed, elapsed, null);
        }

        public void Fail(string message)
        {
            long elapsed = watch.ElapsedMilliseconds;
            Write("abandoned", elapsed, elapsed, message);
        }

        private static void Write(string status, long estimated, long elapsed, string message)
        {
            var o = new JObject
            {
                ["status"] = status,
                ["estimated_time"] = estimated,
                ["elapsed_time"] = elapsed,
                ["remain_time"] = Math.Max(0, estimated - elapsed),
            };
            if (message != null)
            {
                o["message"] = message;
            }
            Console.Out.WriteLine(o.ToString(Formatting.None));
            Console.Out.Flush();
        }
    }
}
