/*
 * Used by the license dialogs after a license is registered. It logs in again; on success it
 * stores the primary feature info as the one in use, updates the log license ID and returns a
 * success message. On failure it turns the error code into a message and records a Failed event.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;

namespace SodaGui.ViewModels.Overlay.License
{
    /// <summary>
    /// ライセンス登録後のログインし直し
    /// </summary>
    internal static class LicenseLogin
    {
        /// <summary>
        /// 登録したライセンスでログインし直し、使用中のライセンス情報とログのライセンスIDを更新する
        /// </summary>
        /// <param name="logName">ログに出す処理名（成功時は Complete、失敗時は Failed を付けて送る）</param>
        /// <param name="message">画面に出す結果メッセージ</param>
        /// <returns>ログインできたか</returns>
        public static bool Relogin(string logName, out string message)
        {
            int primaryFeatureInfoErrCode;
            // Failure is signalled by a null result, with its code in the out argument.
            var primary = LicenseManager.GetLoginPrimaryFeatureInfo(false, out primaryFeatureInfoErrCode);
            if (primary == null)
            {
                string resourceKey;
                // Only the message is returned to the caller; the resource key is discarded.
                LicenseManager.GetLicenseSodaRetErrorMsg(primaryFeatureInfoErrCode, out resourceKey, out message);
                LogSendManager.TrackEvent(logName + "Failed");
                return false;
            }

            // The feature info in use is replaced only after a successful login, so a failure
            // leaves the previous one in place.
            SettingManager.UsedFeatureInfo = primary;
            LicenseManager.SetLogLicID();
            message = Resources.IDS_LicenseRegisterSuccess_Msg;
            LogSendManager.TrackEvent(logName + "Complete");
            return true;
        }
    }
}
