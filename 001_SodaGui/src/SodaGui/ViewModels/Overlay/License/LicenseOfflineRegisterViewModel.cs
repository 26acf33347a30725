/*
 * Offline license registration overlay. The user first saves a PC footprint file, which opens the
 * containing folder, and then registers a license file. After a successful registration the shared
 * Relogin logs in again. Outcomes reach the user through Message, which starts empty; cancelling
 * either file dialog returns without changing it.
 */
namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using System.Windows.Input;
    using Microsoft.Win32;
    using SodaCoreWrapper;
    using SodaGui.Models;
    using SodaGui.Properties;
    using SodaGui.Utility;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;

    /// <summary>
    /// オフラインライセンス登録画面のViewModel
    /// </summary>
    public class LicenseOfflineRegisterViewModel : SharedPropertyBase
    {
        /// <summary>
        /// メッセージ
        /// </summary>
        private string message;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOfflineRegisterViewModel"/> class.
        /// </summary>
        /// <param name="licenseId">ライセンスID</param>
        public LicenseOfflineRegisterViewModel(string licenseId)
        {
            this.LicenseId = licenseId;
            this.CloseCmd = new SimpleCommand(this.OnClose);
            this.SaveTicketFileCmd = new SimpleCommand(this.OnSaveTicketFile);
            this.RegisterTicketFileCmd = new SimpleCommand(this.OnRegisterTicketFile);
            // Set through the property so the view binds to an empty message rather than null.
            this.Message = string.Empty;
        }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// PCフットプリントファイル（ロックコード）を保存するコマンド
        /// </summary>
        public ICommand SaveTicketFileCmd { get; private set; }

        /// <summary>
        /// ベンダから受け取ったライセンスファイルを登録するコマンド
        /// </summary>
        public ICommand RegisterTicketFileCmd { get; private set; }

        /// <summary>
        /// ライセンスIDプロパティ
        /// </summary>
        public string LicenseId { get; private set; }

        /// <summary>
        /// 結果メッセージのプロパティ
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }

            private set
            {
                this.SetProperty(ref this.message, value);
            }
        }

        /// <summary>
        /// PCフットプリントファイルを保存する
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnSaveTicketFile(object parameter)
        {
            LogSendManager.TrackEvent("LicenseOfflineSavePCFootPrint");
            var saveFileDialog = new SaveFileDialog();
            // FilterIndex is 1-based, so this selects the first filter entry.
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.Filter = Resources.IDS_OFD_TXTFilter;
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            try
            {
                // The folder opens only after a successful save. A failure in either step is
                // logged and shown as the common license error.
                LicenseManager.SavePcFootPrintFile(saveFileDialog.FileName);
                FileUtility.OpenFileDirectory(saveFileDialog.FileName);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] OnSaveTicketFile ErrorMessage = '{0}'", e.Message ?? string.Empty));
                this.Message = Resources.IDS_LicenseError_LicenseCommonError;
            }
        }

        /// <summary>
        /// ライセンスファイルを選択して登録する
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnRegisterTicketFile(object parameter)
        {
            LogSendManager.TrackEvent("LicenseOfflineRegisterFile");
            var openFileDlg = new OpenFileDialog();
            if (openFileDlg.ShowDialog() != true)
            {
                return;
            }

            // Only the message is used; the resource key is discarded.
            string resourceKey;
            string errorMessage;
            try
            {
                LicenseManager.OfflineLicenseRegister(openFileDlg.FileName);
            }
            catch (SodaCoreException ex)
            {
                // Core errors carry a code that is mapped to a specific message. Other exceptions
                // are logged and get the generic text.
                LicenseManager.GetLicenseSodaRetErrorMsg(ex.ErrorCode, out resourceKey, out errorMessage);
                this.Message = errorMessage;
                LogSendManager.TrackEvent("LicenseOfflineRegisterFailed");
                return;
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] OnRegisterTicketFile ErrorMessage = '{0}'", ex.Message ?? string.Empty));
                this.Message = Resources.IDS_LicenseError_LicenseCommonError;
                LogSendManager.TrackEvent("LicenseOfflineRegisterFailed");
                return;
            }

            // 登録したライセンスでログインし直す
            string message;
            // Reached only after registration succeeds. Message then shows Relogin's text whether
            // the login succeeded or failed.
            LicenseLogin.Relogin("LicenseOfflineRegister", out message);
            this.Message = message;
        }

        /// <summary>
        /// オーバーレイを閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("CloseLicenseOfflineRegisterPage");
            // Closes the overlay without touching any license state.
            OverlayViewModel.Instance.CloseOverlay();
        }
    }
}
