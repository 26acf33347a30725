namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using SodaCoreWrapper;
    using SodaGui.Models;
    using SodaGui.Properties;
    using SodaGui.Utility;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;

    /// <summary>
    /// オンラインライセンス登録画面のViewModel
    /// </summary>
    public class LicenseOnlineRegisterViewModel : SharedPropertyBase
    {
        /// <summary>
        /// メッセージ
        /// </summary>
        private string message;

        /// <summary>
        /// 登録処理中か
        /// </summary>
        private bool isProcessing;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOnlineRegisterViewModel"/> class.
        /// </summary>
        /// <param name="licenseId">ライセンスID</param>
        public LicenseOnlineRegisterViewModel(string licenseId)
        {
            this.LicenseId = licenseId;
            this.IsAlreadyRegister = false;
            this.CloseCmd = new SimpleCommand(this.OnClose, p => !this.IsProcessing);
            this.Message = Resources.IDS_License_OnlineRegister_Progress;
        }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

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
        /// 登録処理中かのプロパティ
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
        /// 画面表示時にオンライン登録を実施する
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        public async void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (this.IsAlreadyRegister)
            {
                this.IsRegistered = true;
                this.Message = Resources.IDS_LicenseRegisterSuccess_Msg;
                return;
            }

            this.IsProcessing = true;
            var errorCode = await Task.Run(() => this.RegisterOnline());
            this.IsProcessing = false;

            string resourceKey;
            string errorMessage;
            if (errorCode != 0)
            {
                LicenseManager.GetLicenseSodaRetErrorMsg(errorCode, out resourceKey, out errorMessage);
                this.Message = errorMessage;
                LogSendManager.TrackEvent("LicenseOnlineRegisterFailed");
                return;
            }

            // 登録したライセンスでログインし直す
            string message;
            this.IsRegistered = LicenseLogin.Relogin("LicenseOnlineRegister", out message);
            this.Message = message;
        }

        /// <summary>
        /// オンライン登録を実行し、エンジンのエラーコードを返す（成功時は0）
        /// </summary>
        /// <returns>エラーコード</returns>
        private int RegisterOnline()
        {
            return LicenseOnlineTask.Run(() => LicenseManager.OnlineLicenseRegister(this.LicenseId), "LicenseOnlineRegister");
        }

        /// <summary>
        /// オーバーレイを閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("CloseLicenseOnlineRegisterPage");
            OverlayViewModel.Instance.CloseOverlay();
        }
    }
}
