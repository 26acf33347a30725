/*
 * Base for the online license screens. It holds a bindable result Message and an IsProcessing flag
 * that locks the close command. Subclasses call RunOnline, which sets IsProcessing, runs
 * LicenseOnlineTask.Run on a pool thread and clears the flag when the code comes back. CloseCmd
 * logs the event name given by the subclass and closes the first overlay layer.
 */
namespace SodaGui.ViewModels.Overlay.License
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using SodaCoreWrapper;
    using SodaGui.Models;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;

    /// <summary>
    /// オンラインのライセンス処理（登録・非アクティベート）画面のViewModelの基底クラス。
    /// 結果メッセージを持ち、処理中は閉じられない。
    /// </summary>
    public abstract class LicenseOnlineViewModelBase : SharedPropertyBase
    {
        /// <summary>
        /// メッセージ
        /// </summary>
        private string message;

        /// <summary>
        /// 処理中か
        /// </summary>
        private bool isProcessing;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOnlineViewModelBase"/> class.
        /// </summary>
        /// <param name="closeLogName">閉じたときにログに出すイベント名</param>
        protected LicenseOnlineViewModelBase(string closeLogName)
        {
            // The second lambda is the close command's can-execute check, which is false while a
            // license call is running.
            this.CloseCmd = new SimpleCommand(
                p =>
                {
                    LogSendManager.TrackEvent(closeLogName);
                    OverlayViewModel.Instance.CloseOverlay();
                },
                p => !this.IsProcessing);
        }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// 結果メッセージのプロパティ
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }

            protected set
            {
                this.SetProperty(ref this.message, value);
            }
        }

        /// <summary>
        /// 処理中かのプロパティ
        /// </summary>
        public bool IsProcessing
        {
            get
            {
                return this.isProcessing;
            }

            private set
            {
                // Raising CanExecuteChanged here lets the bound close button enable and disable as
                // the flag flips.
                this.SetProperty(ref this.isProcessing, value);
                (this.CloseCmd as SimpleCommand)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// ライセンス処理を別スレッドで実行し、終わるまで処理中にする
        /// </summary>
        /// <param name="start">処理を開始する（開始できなければnull）</param>
        /// <param name="logName">ログに出す処理名</param>
        /// <returns>エンジンのエラーコード（成功時は0）</returns>
        protected async Task<int> RunOnline(Func<AsyncApiTaskWrapper> start, string logName)
        {
            this.IsProcessing = true;
            // Task.Run keeps the UI thread free during the polling wait. LicenseOnlineTask.Run
            // turns exceptions into codes, so this await yields a value and the flag is cleared
            // below.
            var errorCode = await Task.Run(() => LicenseOnlineTask.Run(start, logName));
            this.IsProcessing = false;
            return errorCode;
        }
    }
}
