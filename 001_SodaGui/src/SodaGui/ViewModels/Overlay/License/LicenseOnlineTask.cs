/*
 * Starts one engine license operation, polls until it finishes, and turns every outcome into an
 * integer code, with zero for success. It blocks the calling thread, so LicenseOnlineViewModelBase
 * runs it through Task.Run.
 */
using System;
using SodaCoreWrapper;
using SodaGui.Utility;

namespace SodaGui.ViewModels.Overlay.License
{
    /// <summary>
    /// オンラインのライセンス処理（登録・非アクティベート）の実行
    /// </summary>
    internal static class LicenseOnlineTask
    {
        /// <summary>
        /// ライセンス処理を開始して終わるまで待ち、エンジンのエラーコードを返す（成功時は0）
        /// </summary>
        /// <param name="start">処理を開始する（開始できなければnull）</param>
        /// <param name="logName">ログに出す処理名</param>
        /// <returns>エラーコード</returns>
        public static int Run(Func<AsyncApiTaskWrapper> start, string logName)
        {
            try
            {
                using (var task = start())
                {
                    // A start function that could not begin the task yields the license-not-found
                    // code.
                    if (task == null)
                    {
                        return (int)SodaResult.SODA_E_LICENSE_NOT_FOUND;
                    }

                    // Waits in one-second steps until a wait no longer times out.
                    while (task.WaitFor(1000) == IAsyncTaskProxy.WaitResult.WaitTimeOut)
                    {
                    }

                    // Join can throw SodaCoreException, and its ErrorCode is returned unchanged by
                    // the first catch.
                    task.Join();
                }

                return 0;
            }
            catch (SodaCoreException ex)
            {
                Logger.Error(string.Format("[Error] {0} ErrorCode = '{1}'", logName, ex.ErrorCode));
                return ex.ErrorCode;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] {0} ErrorMessage = '{1}'", logName, ex.Message ?? string.Empty));
                // Any other exception maps to the license-not-found code, so callers get a code
                // rather than a throw.
                return (int)SodaResult.SODA_E_LICENSE_NOT_FOUND;
            }
        }
    }
}
