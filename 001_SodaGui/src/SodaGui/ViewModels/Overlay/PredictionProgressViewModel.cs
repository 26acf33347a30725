/*
 * Runs a prediction with a trained model once its page loads and shows the progress and remaining
 * time. The outcome is reported through one of three events: completion, cancellation or error.
 * OnLoaded owns an OperationTokenSource for the run and exposes it through opTokenSrc. OnCancel,
 * reached from both CancelCmd and CloseCmd after a confirmation dialog, uses it to cancel the run.
 * IsCancelling reads that source, so both commands are disabled while a cancellation is pending.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 予測進捗画面のViewModel
    /// </summary>
    class PredictionProgressViewModel : PredictionWizardPageViewModelBase
    {
        /// <summary>予測処理のModel</summary>
        private readonly PredictionProgressModel model = new PredictionProgressModel();
        /// <summary>予測対象のモデル</summary>
        private readonly Training training;
        /// <summary>予測情報</summary>
        private readonly Prediction prediction;
        /// <summary>予測結果の出力先</summary>
        private readonly string outputFilePath;
        /// <summary>データ結合を実行するか</summary>
        private readonly bool isExecuteDataCombine;

        /// <summary>実行中に取り消しが発生した場合の処理用トークン</summary>
        private OperationTokenSource opTokenSrc;
        /// <summary>処理進捗率</summary>
        private double predictionProgressValue;
        /// <summary>処理の予測残り時間</summary>
        private string predictionEstimateTimeStr;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="training">予測に使うモデル</param>
        /// <param name="prediction">予測情報</param>
        /// <param name="outputFilePath">予測結果の出力先</param>
        /// <param name="isExecuteDataCombine">データ結合を実行するか</param>
        public PredictionProgressViewModel(Training training, Prediction prediction, string outputFilePath, bool isExecuteDataCombine)
            : base(PredictionWizardPhase.Prediction)
        {
            this.training = training;
            this.prediction = prediction;
            this.outputFilePath = outputFilePath;
            this.isExecuteDataCombine = isExecuteDataCombine;
            // Closing the page goes through the same confirmation as cancelling. CloseCmd is
            // declared in the base class.
            this.CloseCmd = new SimpleCommand(this.OnCancel, o => !this.IsCancelling);
            this.CancelCmd = new SimpleCommand(this.OnCancel, o => !this.IsCancelling);
        }

        /// <summary>予測処理の取り消し</summary>
        public ICommand CancelCmd { get; private set; }

        /// <summary>プログレスバーにて使用する処理進捗率</summary>
        public double PredictionProgressValue
        {
            get { return this.predictionProgressValue; }
            set { this.SetProperty(ref this.predictionProgressValue, value); }
        }

        /// <summary>プログレスバーにて使用する処理の予測残り時間</summary>
        public string PredictionEstimateTimeStr
        {
            get { return this.predictionEstimateTimeStr; }
            set { this.SetProperty(ref this.predictionEstimateTimeStr, value); }
        }

        /// <summary>処理タスクの取り消し状態を取得</summary>
        public bool IsCancelling => this.opTokenSrc?.IsCancelRequested() == true;

        /// <summary>予測完了(出力先, データ不備があったか)</summary>
        public event Action<string, bool> CompleteEvent;
        /// <summary>予測の取り消し完了</summary>
        public event Action CancelEvent;
        /// <summary>エラー通知(メッセージID, メッセージ, マニュアルリンク, マニュアル文言)</summary>
        public event Action<string, string, string, string> ErrorEvent;

        /// <summary>
        /// 画面表示時に予測を開始する
        /// </summary>
        public override async void OnLoaded()
        {
            LogSendManager.TrackEvent("PredictionStart");
            try
            {
                bool isSkipData;
                // The source is disposed when the prediction finishes or throws. Storing it in
                // opTokenSrc lets OnCancel reach it in the meantime, and finally sets the field
                // back to null.
                using (var tokenSrc = new OperationTokenSource())
                {
                    this.opTokenSrc = tokenSrc;
                    // The callback updates the bound progress value and remaining-time text as the
                    // model reports them.
                    var result = await this.model.PredictionEx(this.training, this.prediction, this.outputFilePath, tokenSrc,
                        (progressValue, estimateTimeStr) =>
                        {
                            this.PredictionProgressValue = progressValue;
                            this.PredictionEstimateTimeStr = estimateTimeStr;
                        }, this.isExecuteDataCombine);
                    // If either part of the result is non-null, the run counts as having skipped
                    // data, and CompleteEvent receives that flag.
                    isSkipData = (result.Item1 != null) || (result.Item2 != null);
                }

                // 予測履歴に追加
                this.prediction.FilePath = this.outputFilePath;
                // Only a successful run records the output path and adds the prediction to the
                // model's history.
                this.training.AddPrediction(this.prediction);

                this.CompleteEvent?.Invoke(this.outputFilePath, isSkipData);
            }
            catch (OperationCanceledException)
            {
                // Cancellation through the token ends here and raises CancelEvent, not ErrorEvent.
                Logger.Warn("[Warn] PredictionProgressViewModel - Prediction Canceled.");
                this.CancelEvent?.Invoke();
            }
            catch (SodaCoreException ex)
            {
                Logger.Error(string.Format("[Error] PredictionProgressViewModel - Prediction Core ErrorCode = {0}", ex.ErrorCode));
                // An engine cancel code is also treated as cancellation rather than as an error.
                if (ex.ErrorCode == (int)SodaResult.SODA_E_CANCELED)
                {
                    this.CancelEvent?.Invoke();
                    return;
                }
                string msgID, manualLink, manualText;
                // Other engine codes become a message ID, text and manual link, built from the
                // error info and the model.
                var msg = SodaCoreWrapperUtility.GetSodaRetErrorMsgOnPredict(ex.ErrorCode, out msgID, out manualLink, out manualText, ex.GetErrorInfo(), this.training);
                this.ErrorEvent?.Invoke(msgID, msg, manualLink, manualText);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] PredictionProgressViewModel - Prediction ErrorMessage = '{0}'", ex.Message ?? string.Empty));
                // Any other failure is reported with a fixed message and an empty manual link and
                // text.
                this.ErrorEvent?.Invoke("IDS_ProjectTop_CannotReadTrainFile", Resources.IDS_ProjectTop_CannotReadTrainFile, string.Empty, string.Empty);
            }
            finally
            {
                // Clearing the field makes later cancels do nothing and sets IsCancelling back to
                // false.
                this.opTokenSrc = null;
            }
        }

        /// <summary>
        /// 予測処理を取り消す(確認ダイアログ表示後)
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private async void OnCancel(object parameter)
        {
            LogSendManager.TrackEvent("PredictionCancel");
            // If the user confirms before the run began or after it ended, opTokenSrc is null and
            // nothing is cancelled.
            var result = await MsgBoxPresenter.ShowMessageBoxAsync("PredictionCancelConfirmDialog", null, Resources.IDS_Prediction_CancelConfirmDlg_Msg, MsgButtonStyle.OKCancel);

            if (result == MsgResultState.OK)
            {
                this.opTokenSrc?.Cancel();
                // Forces both commands to re-read IsCancelling, which is now true, so they
                // disable.
                CommandManager.InvalidateRequerySuggested();
            }
        }
    }
}
