/*
 * Starts online deactivation of the license in use as soon as the view model is built, then
 * reloads the login license and reports the outcome through Message. The base class's RunOnline
 * runs the engine call off the UI thread and keeps the close command disabled until the call
 * returns.
 */
namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using SodaGui.Models;
    using SodaGui.Properties;
    using SodaGui.Utility;

    /// <summary>
    /// オンラインで非アクティベートをする画面のViewModel
    /// </summary>
    public class LicenseOnlineDiactivationViewModel : LicenseOnlineViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOnlineDiactivationViewModel"/> class.
        /// 利用中のライセンスのオンライン非アクティベートを開始する。
        /// </summary>
        public LicenseOnlineDiactivationViewModel()
            : base("CloseLicenseOnlineDeActivationPage")
        {
            // With no license in use the ID is empty, and the empty ID is still passed to the
            // engine.
            this.LicenseId = SettingManager.UsedFeatureInfo?.LicenseEid ?? string.Empty;
            this.Message = Resources.IDS_License_Deactivation_ProgressMsg;
            // Deactivate is async void, so the constructor returns while deactivation is still
            // running and Message changes later.
            this.Deactivate();
        }

        /// <summary>
        /// 非アクティベートするライセンスID
        /// </summary>
        public string LicenseId { get; private set; }

        /// <summary>
        /// オンライン非アクティベートを実行し、ライセンスを再取得する
        /// </summary>
        private async void Deactivate()
        {
            var errorCode = await this.RunOnline(() => LicenseManager.OnlineDeActivation(this.LicenseId), "LicenseOnlineDiactivation");

            // ライセンスの再比較
            int primaryFeatureInfoErrCode;
            // The license is reloaded whether or not deactivation succeeded, so UsedFeatureInfo
            // matches the engine state after the attempt. The reload's own error code is not
            // checked.
            SettingManager.UsedFeatureInfo = LicenseManager.GetLoginPrimaryFeatureInfo(false, out primaryFeatureInfoErrCode);
            LicenseManager.SetLogLicID();

            if (errorCode != 0)
            {
                string resourceKey;
                string errorMessage;
                LicenseManager.GetLicenseSodaRetErrorMsg(errorCode, out resourceKey, out errorMessage);
                this.Message = Resources.IDS_License_Deactivation_FailedMessage + Environment.NewLine + errorMessage;
                LogSendManager.TrackEvent("LicenseOnlineDeActivationFailed");
                return;
            }

            this.Message = Resources.IDS_License_Deactivation_CompleteMessage;
            LogSendManager.TrackEvent("LicenseOnlineDeActivationComplete");
        }
    }
}
