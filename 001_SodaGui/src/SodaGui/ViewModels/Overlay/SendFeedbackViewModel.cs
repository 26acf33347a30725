/*
 * Collects feedback text and sends it in the background, reporting progress through Message. While
 * IsSending is true, both commands are disabled. The FeedbackText and IsSending setters re-raise
 * CanExecuteChanged, so the buttons follow the current state without polling. OnSend first checks
 * network connectivity, then sends, and clears the text only on success. OnClose closes the shared
 * overlay and then calls CloseDelegete.
 */
namespace SodaGui.ViewModels.Overlay
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using SodaGui.Models;
    using SodaGui.Properties;
    using SodaGui.Utility;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;

    /// <summary>
    /// フィードバック送信画面のViewModel
    /// </summary>
    public class SendFeedbackViewModel : SharedPropertyBase
    {
        /// <summary>
        /// フィードバック本文
        /// </summary>
        private string feedbackText = string.Empty;

        /// <summary>
        /// 状態メッセージ
        /// </summary>
        private string message = string.Empty;

        /// <summary>
        /// 送信中か
        /// </summary>
        private bool isSending;

        /// <summary>
        /// Initializes a new instance of the <see cref="SendFeedbackViewModel"/> class.
        /// </summary>
        public SendFeedbackViewModel()
        {
            // Send is enabled only when no send is running and the text has at least one
            // non-whitespace character. For example, text of only spaces keeps it disabled.
            this.SendCmd = new SimpleCommand(this.OnSend, p => !this.IsSending && !string.IsNullOrWhiteSpace(this.FeedbackText));
            // Closing is blocked while a send is in progress, so the overlay cannot be dismissed
            // mid-send.
            this.CloseCmd = new SimpleCommand(this.OnClose, p => !this.IsSending);
        }

        /// <summary>
        /// 画面を閉じた際のデリゲート
        /// </summary>
        public Action CloseDelegete { get; set; }

        /// <summary>
        /// 送信コマンド
        /// </summary>
        public ICommand SendCmd { get; private set; }

        /// <summary>
        /// 閉じるコマンド
        /// </summary>
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// フィードバック本文のプロパティ
        /// </summary>
        public string FeedbackText
        {
            get
            {
                return this.feedbackText;
            }

            set
            {
                this.SetProperty(ref this.feedbackText, value);
                (this.SendCmd as SimpleCommand)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// 状態メッセージのプロパティ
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
        /// 送信中かのプロパティ
        /// </summary>
        public bool IsSending
        {
            get
            {
                return this.isSending;
            }

            private set
            {
                // Raising both commands here makes Send and Close re-check IsSending as soon as it
                // flips in either direction.
                this.SetProperty(ref this.isSending, value);
                (this.SendCmd as SimpleCommand)?.RaiseCanExecuteChanged();
                (this.CloseCmd as SimpleCommand)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// フィードバックを送信する（送信先はコンフィグファイルの接続文字列）
        /// </summary>
        /// <param name="parameter">引数</param>
        private async void OnSend(object parameter)
        {
            // IsSending is set before the first await, so both commands are disabled immediately
            // and a second click cannot start a parallel send.
            this.IsSending = true;
            this.Message = Resources.IDS_FeedbackSend_SendingMsg;

            // The connectivity check runs on a worker thread. The method resumes on the calling
            // context after the await, so the property setters below run where the bindings expect
            // them.
            bool isConnected = await Task.Run(() => NetworkUtility.CheckNetworkConnect());
            if (isConnected)
            {
                // The text is copied to a local so the background send uses the value as it is
                // now, since the property is cleared right after.
                var text = this.FeedbackText;
                await Task.Run(() => LogSendManager.TrackFeedback(text));
                // Clearing the text also disables SendCmd through the setter until new text is
                // typed.
                this.FeedbackText = string.Empty;
                this.Message = Resources.IDS_FeedbackSend_CompleteMsg;
                LogSendManager.TrackEvent("FeedbackSendSuccess");
            }
            else
            {
                // Reached only when the connectivity check fails. The typed text is kept so the
                // user can try again.
                this.Message = Resources.IDS_FeedbackSend_SendingError;
                LogSendManager.TrackEvent("FeedbackSendFailed");
            }

            // Re-enables both commands on either branch.
            this.IsSending = false;
        }

        /// <summary>
        /// オーバーレイを閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("FeedbackClose");
            // The shared overlay is closed before the delegate runs, so the delegate sees it
            // already gone.
            OverlayViewModel.Instance.CloseOverlay();
            this.CloseDelegete?.Invoke();
        }
    }
}
