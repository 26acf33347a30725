namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using SodaCoreWrapper;
    using SodaGui.Models;
    using SodaGui.Properties;
    using SodaGui.Utility;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;

    /// <summary>
    /// オンラインで非アクティベートをする画面のViewModel
    /// </summary>
    public class LicenseOnlineDiactivationViewModel : SharedPropertyBase
    {
        /// <summary>
        /// メッセージ
        /// </summary>
        private string message;

        /// <summary>
        /// 非アクティベート処理中か
        /// </summary>
        private bool isProcessing;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOnlineDiactivationViewModel"/> class.
        /// 利用中のライセンスのオンライン非アクティベートを開始する。
        /// </summary>
        public LicenseOnlineDiactivationViewModel()
        {
            this.CloseCmd = new SimpleCommand(this.OnClose, p => !this.IsProcessing);
            this.LicenseId = SettingManager.UsedFeatureInfo?.LicenseEid ?? string.Empty;
            this.Message = Resources.IDS_License_Deactivation_ProgressMsg;
            this.Deactivate();
        }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// 非アクティベートするライセンスID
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
        /// 非アクティベート処理中かのプロパティ
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                return this.isProcessing;
            }

            private set
            {
                this.SetProperty(ref this.isProcessing, value);
                (this.CloseCmd as SimpleCommand)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// オンライン非アクティベートを実行し、ライセンスを再取得する
        /// </summary>
        private async void Deactivate()
        {
            this.IsProcessing = true;
            var errorCode = await Task.Run(() => this.RevokeOnline());
            this.IsProcessing = false;

            // ライセンスの再比較
            int primaryFeatureInfoErrCode;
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

        /// <summary>
        /// オンライン非アクティベートを実行し、エンジンのエラーコードを返す（成功時は0）
        /// </summary>
        /// <returns>エラーコード</returns>
        private int RevokeOnline()
        {
            return LicenseOnlineTask.Run(() => LicenseManager.OnlineDeActivation(this.LicenseId), "LicenseOnlineDiactivation");
        }

        /// <summary>
        /// オーバーレイを閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("CloseLicenseOnlineDeActivationPage");
            OverlayViewModel.Instance.CloseOverlay();
        }
    }
}
