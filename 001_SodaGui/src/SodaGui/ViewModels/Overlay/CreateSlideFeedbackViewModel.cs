/*
 * View model for the slide-creation questionnaire overlay. The host sets FeedbackContent and
 * modelFolderName before sending. SendAnswerAsync sends one log record per section with a running
 * index, shows a sending state and then a completed state, and closes the overlay. Cancel, success
 * and failure all finish through CloseDialog, which clears the stored slide-creation info before
 * closing. While sending or after completion, the can-execute checks of both the send and cancel
 * commands return false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using Newtonsoft.Json;

namespace SodaGui.ViewModels.Overlay
{

    public class CreateSlideFeedbackViewModel : SharedPropertyBase
    {
        /// <summary>
        /// This is a public field, not a property, so changes are not notified. It is read only
        /// when answers are sent.
        /// </summary>
        public string modelFolderName;
        private string documentID;

        private bool isSending = false;
        public bool IsSending
        {
            get { return this.isSending; }
            private set { this.SetProperty(ref this.isSending, value); }
        }

        private bool isSendComplete = false;
        public bool IsSendComplete
        {
            get { return this.isSendComplete; }
            private set { this.SetProperty(ref this.isSendComplete, value); }
        }

        private bool isError = false;
        public bool IsError
        {
            get { return this.isError; }
            private set { this.SetProperty(ref this.isError, value); }
        }

        /// <summary>
        /// アンケート送信
        /// </summary>
        public SimpleCommand SendCommand { get; private set; }
        /// <summary>
        /// アンケートキャンセル
        /// </summary>
        public SimpleCommand CancelCommand { get; private set; }
        /// <summary>
        /// 回答チェック
        /// </summary>
        public SimpleCommand CheckCommand { get; private set; }

        /// <summary>
        /// アンケート内容
        /// </summary>
        public CreateSlideFeedback FeedbackContent { get; set; }

        public CreateSlideFeedbackViewModel(string documentID)
        {
            // Any exception from Init is caught, so the object is still constructed. The
            // slide-creation info is cleared and the message is logged.
            try
            {
                this.documentID = documentID;
                this.Init();
            }
            catch (Exception e)
            {
                // 例外処理としてCreateSlide関連の情報をクリアする
                LogSendManager.ClearCleateSlideInfo();

                Logger.Error(string.Format("[Error] CreateSlideFeedbackViewModel Init ErrorMessage = '{0}'", e.Message));
            }
        }

        /// <summary>
        /// Initialize CreateSlideFeedbackViewModel.
        /// </summary>
        private void Init()
        {
            // 戻る
            CancelCommand = new SimpleCommand(p => this.OnClose(), p => !this.IsSending && !this.IsSendComplete);
            // アンケート回答の送信
            SendCommand = new SimpleCommand(async p => await this.SendAnswerAsync(), p => !this.IsSending && !this.IsSendComplete);
            // 選択された回答ボタンを探してログを送信する
            CheckCommand = new SimpleCommand(clickedAnswer =>
            {
                // The clicked answer is matched by Equals against each question's Answer, one
                // section at a time. The first match logs the section number, question number and
                // Checked value, and the search stops there. A parameter that matches nothing logs
                // nothing.
                foreach (var section in this.FeedbackContent.Sections)
                {
                    var clickedQuestion = section.Questions.FirstOrDefault(question => question.Answer.Equals(clickedAnswer));
                    if (clickedQuestion != null)
                    {
                        LogSendManager.TrackEvent(string.Format("ButtonClicked:button_CreateSlideFeedback_{0}_{1}_{2}", clickedQuestion.SectionNum, clickedQuestion.Num, clickedQuestion.Answer.Checked));
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// アンケート回答をログ送信
        /// </summary>
        /// <returns></returns>
        private async Task<bool> SendAnswerAsync()
        {
            // The flags are set before any await, so the sending state and the false can-execute
            // results take effect at once.
            this.IsSending = true;
            this.IsSendComplete = false;
            this.IsError = false;

            // The query is lazy and is only enumerated by the loop inside the try. Each section
            // becomes a tuple of its number, its version and a list of per-question dictionaries.
            // For example, section 2, question 3 gives csFeedbackNum "2-3".
            var content =
                from section in this.FeedbackContent.Sections
                let questions =
                from q in section.Questions
                select new System.Collections.Generic.Dictionary<string, string>()
                {
                        { "csFeedbackNum",      $"{q.SectionNum}-{q.Num}" },
                        { "csFeedbackVer",      q.Version },
                        { "csFeedbackSelected", q.Answer.Checked },
                        { "csFeedbackFreeEntry",q.Answer.EntryMessage },
                }
                select Tuple.Create(
                        section.Num,
                        section.Version,
                        questions.ToList());

            try
            {
                int sendLoopCount = 0;
                // アンケート回答を変換して送信
                foreach (var answer in content)
                {
                    // Only Item3, the question list, is serialised. sendLoopCount is 0 for the
                    // first section, then 1, and so on.
                    LogSendManager.TrackCreateSlideFeedback(
                        "CreateSlideDetailsFeedback",
                        JsonConvert.SerializeObject(answer.Item3),
                        this.modelFolderName,
                        this.documentID,
                        sendLoopCount,
                        this.FeedbackContent.Version);
                    // Thread.Sleep blocks the calling thread for 100 ms per section. For example,
                    // three sections block it for about 300 ms before the first await.
                    sendLoopCount++;
                    // タイムスタンプでイベントIDが同時に送れないため少々待機する
                    System.Threading.Thread.Sleep(100);
                }

                // About 1 s after sending, the completed state is shown. It stays visible for 3 s
                // before the success event is logged and the dialog closes.
                await Task.Delay(1000);
                this.IsSending = false;
                this.IsSendComplete = true;

                await Task.Delay(3000);

                LogSendManager.TrackEvent("CreateSlideFeedback_SendSuccess");
                CloseDialog();
                return true;
            }
            catch (Exception)
            {
                // On any exception the method also ends in the completed state after 3 s, logs a
                // failure event and returns false instead of rethrowing.
                await Task.Delay(3000);
                this.IsSending = false;
                this.IsSendComplete = true;
                LogSendManager.TrackEvent("QuestionnaireSendFailed");
                CloseDialog();
                return false;
            }
        }

        /// <summary>
        /// createslideアンケートをキャンセル
        /// </summary>
        private void OnClose()
        {
            LogSendManager.TrackEvent("CreateSlideFeedbackCanceled");

            // キャンセル時にCreateSlide関連の情報をクリアしダイアログを閉じる
            CloseDialog();
        }

        private void CloseDialog()
        {
            // The info is cleared before the overlay closes, in the same order as the
            // constructor's failure path.
            LogSendManager.ClearCleateSlideInfo();

            OverlayViewModel.Instance.CloseOverlay();
        }
    }
}
