/*
 * Registers a license ID online when its view loads, then logs in again with that license.
 * IsRegistered and Message carry the outcome. IsAlreadyRegister, set by the caller before the view
 * loads, skips the online call and reports success at once.
 */
namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using System.Windows;
    using SodaGui.Models;
    using SodaGui.Properties;
    using SodaGui.Utility;

    /// <summary>
    /// オンラインライセンス登録画面のViewModel
    /// </summary>
    public class LicenseOnlineRegisterViewModel : LicenseOnlineViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOnlineRegisterViewModel"/> class.
        /// </summary>
        /// <param name="licenseId">ライセンスID</param>
        public LicenseOnlineRegisterViewModel(string licenseId)
            : base("CloseLicenseOnlineRegisterPage")
        {
            this.LicenseId = licenseId;
            this.IsAlreadyRegister = false;
            this.Message = Resources.IDS_License_OnlineRegister_Progress;
        }

        /// <summary>
        /// ライセンスIDプロパティ
        /// </summary>
        public string LicenseId { get; private set; }

        /// <summary>
        /// 登録済み（試用版ライセンスをインストール済み）で、オンライン登録を行わないか
        /// </summary>
        public bool IsAlreadyRegister { get; set; }

        /// <summary>
        /// 登録に成功したか
        /// </summary>
        public bool IsRegistered { get; private set; }

        /// <summary>
        /// 画面表示時にオンライン登録を実施する
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        public async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The flag must be set before Loaded fires; changing it afterward has no effect on
            // this run.
            if (this.IsAlreadyRegister)
            {
                this.IsRegistered = true;
                this.Message = Resources.IDS_LicenseRegisterSuccess_Msg;
                return;
            }

            var errorCode = await this.RunOnline(() => LicenseManager.OnlineLicenseRegister(this.LicenseId), "LicenseOnlineRegister");

            string resourceKey;
            string errorMessage;
            // On failure IsRegistered stays false and Message holds only the engine's error text,
            // without a heading.
            if (errorCode != 0)
            {
                LicenseManager.GetLicenseSodaRetErrorMsg(errorCode, out resourceKey, out errorMessage);
                this.Message = errorMessage;
                LogSendManager.TrackEvent("LicenseOnlineRegisterFailed");
                return;
            }

            // 登録したライセンスでログインし直す
            string message;
            // Registration alone does not set IsRegistered: it becomes true only if the relogin
            // succeeds, and the relogin's message replaces the progress text.
            this.IsRegistered = LicenseLogin.Relogin("LicenseOnlineRegister", out message);
            this.Message = message;
        }
    }
}
