/*
 * Runs the offline deactivation overlay in two steps that share SaveCompleteFilePath. First the
 * user picks a file, which LicenseManager registers while writing a completion file into the
 * workspace. On success the title and message switch to the completion text,
 * IsCompleteDeActivation becomes true and the primary license feature is re-read. Next the user
 * chooses where to save, the completion file is moved there and its folder is opened. A failure in
 * the first step switches to the failure text and clears the path, and the overlay closes after
 * the save step whatever its outcome.
 */
namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using System.IO;
    using System.Windows.Input;
    using Microsoft.Win32;
    using SodaGui.Models;
    using SodaGui.Utility;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;

    /// <summary>
    /// オフラインで非アクティベートをする画面のViewModel
    /// </summary>
    public class LicenseOfflineDiactivationViewModel : SharedPropertyBase
    {
        /// <summary>
        /// 非アクティベーション完了フラグ
        /// </summary>
        private bool isCompleteDeActivation;

        /// <summary>
        /// タイトル
        /// </summary>
        private string title;

        /// <summary>
        /// メッセージ
        /// </summary>
        private string message;

        /// <summary>
        /// 非アクティベーション完了ファイルの仮配置名
        /// </summary>
        private const string RevocationTicketName = "DeActivationCompleteFile";

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOfflineDiactivationViewModel"/> class.
        /// </summary>
        public LicenseOfflineDiactivationViewModel()
        {
            // Title and Message start with the instructions and are later replaced by completion
            // or failure text, so the bound view changes in place rather than opening a new
            // overlay.
            this.IsCompleteDeActivation = false;
            this.CloseCmd = new SimpleCommand(this.OnClose);
            this.RegisterTicketFileCmd = new SimpleCommand(this.OnRegisteTicketFile);
            this.SaveTicketFileCmd = new SimpleCommand(this.OnSaveTicketFile);
            this.SaveCompleteFilePath = string.Empty;
            this.Title = Properties.Resources.IDS_License_OfflineDeactivation_Title;
            this.Message = Properties.Resources.IDS_License_OfflineDeactivation_Message;
        }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// ベンダへ返送するファイルを登録するコマンド
        /// </summary>
        public ICommand RegisterTicketFileCmd { get; private set; }

        /// <summary>
        /// ベンダから返送されたファイルを保存するコマンド
        /// </summary>
        public ICommand SaveTicketFileCmd { get; private set; }

        /// <summary>
        /// 保存ファイルのパス
        /// </summary>
        public string SaveCompleteFilePath { get; private set; }

        /// <summary>
        /// 非アクティベーション完了フラグのプロパティ
        /// </summary>
        public bool IsCompleteDeActivation
        {
            get
            {
                return this.isCompleteDeActivation;
            }

            private set
            {
                this.SetProperty(ref this.isCompleteDeActivation, value);
            }
        }

        /// <summary>
        /// オーバーレイを閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnClose(object parameter)
        {
            OverlayViewModel.Instance.CloseOverlay();
            LogSendManager.TrackEvent("CloseLicenseOfflineDeActivationPage");
        }

        /// <summary>
        /// タイトルのプロパティ
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            private set
            {
                this.SetProperty(ref this.title, value);
            }
        }

        /// <summary>
        /// メッセージのプロパティ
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
        /// 返送ファイルを選択して登録するコマンド
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnRegisteTicketFile(object parameter)
        {
            try
            {
                LogSendManager.TrackEvent("RegisterTicketFile");
                OpenFileDialog openFileDlg = new OpenFileDialog();
                // Cancelling the picker leaves every property unchanged, so the user can try
                // again.
                if (openFileDlg.ShowDialog() == true)
                {
                    // The completion file is named from the constant plus a timestamp to the
                    // minute and a .txt extension, so two registrations within the same minute get
                    // the same path.
                    var saveCompleteFilePath = Path.Combine(FileUtility.GetWorkSpacePath(), RevocationTicketName + DateTime.Now.ToString("yyyyMMddHHmm") + ".txt");
                    LicenseManager.OfflineDeActivationTicketRegister(openFileDlg.FileName, saveCompleteFilePath);

                    // These updates run only after the register call returns, so an exception from
                    // it goes straight to the failure branch and the flag keeps its previous
                    // value.
                    this.IsCompleteDeActivation = true;
                    this.Title = Properties.Resources.IDS_License_Deactivation_CompleteTitle;
                    this.Message = Properties.Resources.IDS_License_Deactivation_CompleteMessage;

                    this.SaveCompleteFilePath = saveCompleteFilePath;

                    if (this.IsCompleteDeActivation)
                    {
                        // ライセンスの再比較
                        var primaryFeatureInfoErrCode = 0;
                        // Re-reads the primary feature so SettingManager reflects the license
                        // state after deactivation; the returned error code is not examined.
                        SettingManager.UsedFeatureInfo = LicenseManager.GetLoginPrimaryFeatureInfo(false, out primaryFeatureInfoErrCode);

                        // ライセンスの再比較完了ログ
                        LogSendManager.TrackEvent("CompleteRegisterDeactivationLicenseFile");
                    }
                }
            }
            catch (Exception e)
            {
                var message = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] OnRegisteTicketFile ErrorMessage = '{0}'", message));
                this.Title = Properties.Resources.IDS_License_Deactivation_FailedTitle;
                this.Message = Properties.Resources.IDS_License_Deactivation_FailedMessage;
                // With the path cleared, a later save finds no file and just closes the overlay.
                this.SaveCompleteFilePath = string.Empty;

                // ライセンスの再比較失敗ログ
                LogSendManager.TrackEvent("FailedRegisterDeactivationLicenseFile");
            }
        }

        /// <summary>
        ///  非アクティベーション完了ファイルをPCへ保存するコマンド
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnSaveTicketFile(object parameter)
        {
            try
            {
                LogSendManager.TrackEvent("SaveTicketFile");
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.Filter = Properties.Resources.IDS_OFD_TXTFilter;
                if (saveFileDialog.ShowDialog() == true)
                {
                    // This is the path stored by a successful registration; if it is empty or its
                    // file is gone, the command closes the overlay without saving.
                    var file = this.SaveCompleteFilePath;

                    if (!FileUtility.ExistsFile(file))
                    {
                        OverlayViewModel.Instance.CloseOverlay();
                        return;
                    }

                    // An existing target is deleted first because File.Move does not overwrite an
                    // existing destination and would throw instead.
                    if (File.Exists(saveFileDialog.FileName))
                    {
                        File.Delete(saveFileDialog.FileName);
                    }

                    // Moving rather than copying removes the workspace file, so a repeated save
                    // later finds nothing and only closes the overlay.
                    File.Move(file, saveFileDialog.FileName);
                    FileUtility.OpenFileDirectory(saveFileDialog.FileName);
                }
            }
            catch (Exception e)
            {
                var message = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] OnSaveTicketFile ErrorMessage = '{0}'", message));
            }

            // Reached after a save, a cancelled dialog or a logged error, so the overlay always
            // closes once this command has run.
            OverlayViewModel.Instance.CloseOverlay();
        }
    }
}
