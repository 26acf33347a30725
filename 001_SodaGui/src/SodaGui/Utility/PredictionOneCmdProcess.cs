/*
 * Starts PredictionOneCmd without a window, reads its standard output line by line as JSON
 * progress records, and collects standard error for logging. Run polls every 200 ms for
 * cancellation or an abandon signal and kills the process if either is set. It returns -1 after
 * such a stop and the exit code otherwise. A non-zero exit code is logged with the arguments and
 * the captured error text.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SodaGui.Utility
{
    /// <summary>
    /// 外部ツール PredictionOneCmd の起動と進捗(標準出力の JSON 行)の受け取り
    /// </summary>
    internal static class PredictionOneCmdProcess
    {
        /// <summary>
        /// 外部ツールを起動して終了を待ちます。キャンセルまたは中断(abandoned)で止めた時は canceled が true。
        /// </summary>
        /// <returns>終了コード</returns>
        public static int Run(string commandPath, string arguments, CancellationToken cancelToken, Func<bool> abandoned,
            Action<ProgressStatus> progressChanged, out bool canceled)
        {
            var errors = new StringBuilder();
            canceled = false;
            using (var proc = new Process())
            {
                proc.StartInfo.FileName = commandPath;
                proc.StartInfo.Arguments = arguments;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.StandardOutputEncoding = Encoding.UTF8;
                // Output events are raised on a thread-pool thread, so progressChanged runs off
                // the caller's thread.
                proc.OutputDataReceived += (s, e) => OnOutputLine(e.Data, progressChanged);
                proc.ErrorDataReceived += (s, e) =>
                {
                    if (e.Data != null)
                    {
                        // Serializes appends coming from the error event thread.
                        lock (errors)
                        {
                            errors.AppendLine(e.Data);
                        }
                    }
                };

                proc.Start();
                proc.BeginOutputReadLine();
                proc.BeginErrorReadLine();

                // The 200 ms timeout bounds how long a cancel goes unnoticed; a null abandoned
                // callback counts as false.
                while (!proc.WaitForExit(200))
                {
                    if (cancelToken.IsCancellationRequested || (abandoned?.Invoke() ?? false))
                    {
                        canceled = true;
                        try
                        {
                            // Kill throws InvalidOperationException if the process exited between
                            // the poll and this call.
                            proc.Kill();
                        }
                        catch (InvalidOperationException)
                        {
                            // 既に終了している
                        }
                        break;
                    }
                }
                // The untimed wait also waits for the redirected streams to reach end of file, so
                // buffered output and error lines are handled before returning.
                proc.WaitForExit();

                if (canceled)
                {
                    // A Canceled status is reported after a stop, and -1 is returned whatever the
                    // process's exit code.
                    progressChanged?.Invoke(new ProgressStatus(ProcStatus.Canceled));
                    return -1;
                }

                int exitCode = proc.ExitCode;
                if (exitCode != 0)
                {
                    Logger.Error(string.Format("[Error] PredictionOneCmd '{0}' ResultCode = {1} Message = {2}", arguments, exitCode, errors.ToString().Trim()));
                }
                return exitCode;
            }
        }

        /// <summary>
        /// 標準出力 1 行(JSON: status, estimated_time, elapsed_time, remain_time)を進捗として通知します。
        /// </summary>
        private static void OnOutputLine(string line, Action<ProgressStatus> progressChanged)
        {
            // Skips lines that are blank or do not begin with '{' after leading whitespace, and
            // does nothing when no handler is given.
            if (progressChanged == null || string.IsNullOrWhiteSpace(line) || !line.TrimStart().StartsWith("{", StringComparison.Ordinal))
            {
                return;
            }

            try
            {
                var o = JObject.Parse(line);
                string statusText = (string)o["status"] ?? string.Empty;
                // Matches the status text against each enum value's string value; no match gives
                // default(ProcStatus).
                var status = Enum.GetValues(typeof(ProcStatus)).Cast<ProcStatus>().FirstOrDefault(s => s.GetStringValue() == statusText);
                // Missing or null time fields become 0; the estimated time fills two constructor
                // arguments.
                long estimated = (long?)o["estimated_time"] ?? 0L;
                progressChanged(new ProgressStatus(status, estimated, estimated, (long?)o["elapsed_time"] ?? 0L, (long?)o["remain_time"] ?? 0L));
            }
            catch (JsonException)
            {
                // 進捗以外の出力は読み飛ばす
            }
        }
    }
}
