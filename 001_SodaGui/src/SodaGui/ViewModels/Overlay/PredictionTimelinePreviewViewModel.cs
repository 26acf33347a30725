/*
 * Drives the prediction step of a timeline-model wizard. On init it loads the training series and
 * works out what share of the combined time axis the training span takes. It thins each series to
 * its part of a 1000-point budget and draws it. A prediction moves the view through before,
 * running and after states and streams progress into bindable properties. It then reads the output
 * file back into per-class series with optional upper and lower bounds, thins those with the rest
 * of the budget and redraws both. trainingTimeRate, set in OnInit, splits the budget, so OnInit
 * must run before a prediction; cancel, close, save and errors reach the host through events.
 */
using log4net;
using SodaGui.ViewModels;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>時系列モデルの予測結果を出力するウィゲットについて、VMの役割を担うクラス。</summary>
    class PredictionTimelinePreviewViewModel : PredictionWizardPageViewModelBase
    {
        /// <summary>
        /// Budget for plotted points across training and prediction series together; OnInit gives
        /// the training series the trainingTimeRate share of it and OnPrediction the remainder.
        /// </summary>
        private const int MaxTotalPlotCount = 1000;

        /// <summary>入力部</summary>
        private readonly ModelAccuracyDetailTimelineModel inputModel;
        /// <summary>グラフ部</summary>
        private readonly TimelineModelEditSettingModel graphModel;
        /// <summary>プログレスバー部</summary>
        private readonly PredictionProgressModel predictionModel;
        /// <summary>データ取得元の訓練結果</summary>
        private readonly Training training;

        /// <summary>処理進捗率</summary>
        private double predictionProgressValue;
        /// <summary>処理の予測残り時間</summary>
        private string predictionEstimateTimeStr;

        /// <summary>訓練データの可視化用データグラフ情報</summary>
        private TimelineGraphViewModel.GraphPlots trainingGraphPlots;
        /// <summary>予測データの可視化用データグラフ情報</summary>
        private TimelineGraphViewModel.GraphPlots predictGraphPlots;

        /// <summary>予測結果</summary>
        private Prediction prediction;
        /// <summary>データ不備があった場合</summary>
        private bool isSkipData;

        /// <summary>予測処理開始前かどうか</summary>
        private bool isBeforePrediction;
        /// <summary>予測処理実行中かどうか</summary>
        private bool isPredicting;
        /// <summary>予測処理終了後かどうか</summary>
        private bool isAfterPrediction;

        /// <summary>凡例格納リストがあるかどうかのフラグ</summary>
        private bool isLegendExist;
        /// <summary>凡例格納リスト</summary>
        private ObservableCollection<LegendItem> legendCollection;
        /// <summary>訓練データの時間値の範囲</summary>
        private double trainingTimeRate;

        /// <summary>実行中に取り消しが発生した場合の処理用トークン</summary>
        private OperationTokenSource opTokenSrc;
        private readonly ILog Logger = LogManager.GetLogger(typeof(PredictionTimelinePreviewViewModel));

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="training">訓練結果</param>
        public PredictionTimelinePreviewViewModel(Training training)
            : base(PredictionWizardPhase.Prediction)
        {
            this.inputModel = new ModelAccuracyDetailTimelineModel();
            this.graphModel = new TimelineModelEditSettingModel();
            this.predictionModel = new PredictionProgressModel();
            this.training = training;

            this.trainingGraphPlots = null;
            this.predictGraphPlots = null;
            this.prediction = null;

            // Close and Cancel are disabled while a cancel has been requested on the live token
            // source, because their CanExecute reads IsCancelling.
            this.CloseCmd = new SimpleCommand(this.OnClose, o => (!this.IsCancelling));
            this.PrevCmd = new SimpleCommand(this.OnPrev);
            this.PredictionCmd = new SimpleCommand(this.OnPrediction);
            this.CancelCmd = new SimpleCommand(this.OnCancel, o => (!this.IsCancelling));
            this.SaveCmd = new SimpleCommand(this.OnSave);

            this.GraphViewModel = new TimelineGraphViewModel(training)
            {
                Formatter = value =>
                {
                    try
                    {
                        // The axis value is taken as seconds and shown as a date and minute; any
                        // conversion failure yields an empty label instead of an exception in the
                        // chart.
                        return ValueUtility.ConvertDateTimeFromSecValue(value).ToString("yyyy/MM/dd HH:mm");
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
            };

            // Exactly one of the three state flags is true at a time; the view binds to them to
            // show the start, progress or result layout.
            this.IsBeforePrediction = true;
            this.IsPredicting = false;
            this.IsAfterPrediction = false;

            this.IsLegendExist = false;
            this.LegendCollection = new ObservableCollection<LegendItem>();
        }

        /// <summary>前ページ遷移</summary>
        public ICommand PrevCmd { get; private set; }
        /// <summary>予測処理実行</summary>
        public ICommand PredictionCmd { get; private set; }
        /// <summary>予測処理の取り消し</summary>
        public ICommand CancelCmd { get; private set; }
        /// <summary>予測結果をCSV出力</summary>
        public ICommand SaveCmd { get; private set; }

        /// <summary>
        /// プログレスバーにて使用する処理進捗率。
        /// </summary>
        public double PredictionProgressValue
        {
            get
            {
                return this.predictionProgressValue;
            }

            set
            {
                this.SetProperty(ref this.predictionProgressValue, value);
            }
        }

        /// <summary>
        /// プログレスバーにて使用する処理の予測残り時間。
        /// </summary>
        public string PredictionEstimateTimeStr
        {
            get
            {
                return this.predictionEstimateTimeStr;
            }

            set
            {
                this.SetProperty(ref this.predictionEstimateTimeStr, value);
            }
        }

        /// <summary>
        /// 予測処理開始前かどうか。
        /// </summary>
        public bool IsBeforePrediction
        {
            get
            {
                return this.isBeforePrediction;
            }

            set
            {
                this.SetProperty(ref this.isBeforePrediction, value);
            }
        }

        /// <summary>
        /// 予測処理実行中かどうか。
        /// </summary>
        public bool IsPredicting
        {
            get
            {
                return this.isPredicting;
            }

            set
            {
                this.SetProperty(ref this.isPredicting, value);
            }
        }

        /// <summary>
        /// 予測処理終了後かどうか。
        /// </summary>
        public bool IsAfterPrediction
        {
            get
            {
                return this.isAfterPrediction;
            }

            set
            {
                this.SetProperty(ref this.isAfterPrediction, value);
            }
        }

        public TimelineGraphViewModel GraphViewModel { get; set; }

        /// <summary>凡例が存在するかどうかのフラグ</summary>
        public bool IsLegendExist
        {
            get
            {
                return this.isLegendExist;
            }

            private set
            {
                SetProperty(ref this.isLegendExist, value);
            }
        }

        /// <summary>学習グラフの凡例格納リスト</summary>
        public ObservableCollection<LegendItem> LegendCollection
        {
            get
            {
                return this.legendCollection;
            }

            private set
            {
                SetProperty(ref this.legendCollection, value);
            }
        }

        /// <summary>処理タスクの取り消し状態を取得</summary>
        public bool IsCancelling
        {
            get
            {
                // True only while a prediction holds a token source whose cancel was requested;
                // with no source, including after OnPrediction's finally clears it, this reads
                // false.
                return this.opTokenSrc?.IsCancelRequested() == true;
            }
        }

        /// <summary>前ページへの遷移処理を実行</summary>
        public event Action GoBackEvent;
        /// <summary>現在位置情報の更新処理を実行</summary>
        public event Action UpdatePhaseEvent;
        /// <summary>次ページへの遷移処理を実行</summary>
        public event Action<string, bool> GoNextEvent;
        /// <summary>予測処理の外部処理を実行</summary>
        public event Action CancelEvent;
        /// <summary>エラー通知処理を実行</summary>
        public event Action<string, string, string, string> ErrorEvent;

        /// <summary>
        /// 閉じるコマンドで実行する処理。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        public async void OnClose(object parameter)
        {
            // Closing before a prediction closes at once, closing during one goes through the
            // cancel confirmation, and closing after one asks because the result is unsaved.
            if (this.IsBeforePrediction)
            {
                this.CallCloseEvent();
            }
            else if (this.IsPredicting)
            {
                // The view is not closed here; it stays until the running prediction ends through
                // its cancellation branch.
                this.OnCancel(null);
            }
            else if (this.IsAfterPrediction)
            {
                LogSendManager.TrackEvent("PredictionClose");
                string Message1 = Properties.Resources.IDS_PredictionProgress_NoSaveMsg;
                // Cancel in this dialog leaves the view open; only OK closes it.
                var result = await MsgBoxPresenter.ShowMessageBoxAsync("PredictionCloseConfirmDialog", null, Message1, MsgButtonStyle.OKCancel);

                if (result == MsgResultState.OK)
                {
                    this.opTokenSrc?.Cancel();
                    this.CallCloseEvent();
                }
            }
        }


        /// <summary>
        /// Initializeに相当する処理。
        /// </summary>
        /// <param name="msgID">エラー情報発生時のIDを返す引数</param>
        /// <param name="errorMsg">エラー情報発生時のメッセージを返す引数</param>
        /// <param name="manualLink">関連するマニュアルにリンクするURL</param>
        /// <param name="manualText">関連するマニュアルに画面移動するボタン文言</param>
        /// <returns>正常に設定できたかどうか</returns>
        public bool OnInit(out string msgID, out string errorMsg, out string manualLink, out string manualText)
        {
            try
            {
                // データ作成
                Dictionary<string, List<DateModel>> curGraphPlotsDictionary;
                double minData, maxData;
                // Note the out order: max comes before min in this call.
                this.inputModel.CreateGraphPlotsList(this.training, out curGraphPlotsDictionary, out maxData, out minData);
                // First throws on an empty dictionary, which lands in the generic catch below;
                // only the first entry's points define the training time span.
                var list = curGraphPlotsDictionary.First().Value;

                // 学習
                // 全体に対する学習の割合を算出
                // 全体データ数から学習データ数を取り除いた分が予測データ数
                // 学習割合 = 学習計測時間 / (学習計測時間 + 予測計測時間)
                var f = list.FirstOrDefault().DateTime;
                var l = list.LastOrDefault().DateTime;
                var f1 = ValueUtility.ConvertTimeValue(f);
                var l1 = ValueUtility.ConvertTimeValue(l);
                // The prediction window runs from the last training time plus
                // TimelinePeriodFromValue to plus TimelinePeriodToValue, both in
                // TimelinePeriodUnit.
                var lAdd = ValueUtility.GetAddTimeUnitDate(this.training.TimelinePeriodUnit, this.training.TimelinePeriodFromValue, l);
                var lAdd1 = ValueUtility.GetAddTimeUnitDate(this.training.TimelinePeriodUnit, this.training.TimelinePeriodToValue, l);
                var f2 = ValueUtility.ConvertTimeValue(lAdd);
                var l2 = ValueUtility.ConvertTimeValue(lAdd1);

                var trainRate = (l1 - f1);
                var predRate = (l2 - f2);
                var timeRate = trainRate + predRate;

                // For example a training span of 800 and a prediction span of 200, in
                // ConvertTimeValue's units, give 800 / 1000 = 0.8.
                this.trainingTimeRate = trainRate / timeRate;

                // クラスAからクラスZのデータ数を補正した値を使用して1000点に制限
                // 学習グラフ上限値は1000点 から 予測グラフの点数 を引いた値
                var trainingPlotsCount = curGraphPlotsDictionary.Count;
                // The training share is split evenly across series and rounded up: a rate of 0.8
                // with two series gives ceil(1000 * 0.8 / 2) = 400 points per series, so rounding
                // can push the total slightly past 1000.
                var trainingPlotMax = (int)Math.Ceiling(MaxTotalPlotCount * this.trainingTimeRate / trainingPlotsCount);

                var trainingLimitGraphPlots = new Dictionary<string, List<DateModel>>();
                foreach (var pair in curGraphPlotsDictionary)
                {
                    // Each series is thinned by GraphUtility.ReducePoint to the per-series cap
                    // while keeping its key, so the legend built later still matches.
                    trainingLimitGraphPlots.Add(pair.Key, GraphUtility.ReducePoint(pair.Value, trainingPlotMax));
                }

                // Kept in a field so UpdateGraph can redraw it beside the prediction plots later;
                // the min and max come from the full data, not the thinned lists.
                this.trainingGraphPlots = new TimelineGraphViewModel.GraphPlots()
                {
                    GraphPlotsDataDictionary = trainingLimitGraphPlots,
                    DataValueMax = maxData,
                    DataValueMin = minData,
                };

                // Prediction plots are still null here, so only the training series are drawn.
                this.UpdateGraph();

                // Every out parameter is assigned on each path, as C# requires before returning.
                msgID = string.Empty;
                errorMsg = string.Empty;
                manualLink = string.Empty;
                manualText = string.Empty;
                return true;
            }
            catch (SodaCoreException ex)
            {
                manualLink = string.Empty;
                manualText = string.Empty;
                // The core error code is mapped to a message id, text and manual link by the
                // wrapper utility, which overwrites the empty link and text set just above.
                errorMsg = SodaCoreWrapperUtility.GetSodaRetErrorMsgOnTimelineLoad(ex.ErrorCode, out msgID, out manualLink, out manualText, ex.GetErrorInfo());
                return false;
            }
            catch (Exception)
            {
                // Any other failure, including an empty plot dictionary, reports the fixed
                // cannot-read-training-file resource.
                msgID = "IDS_ProjectTop_CannotReadTrainFile";
                manualLink = string.Empty;
                manualText = string.Empty;
                errorMsg = Properties.Resources.IDS_ProjectTop_CannotReadTrainFile;
                return false;
            }
        }

        /// <summary>
        /// 前ページへの遷移処理を実行。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        public void OnPrev(object parameter)
        {
            // GoBackEvent is invoked without a null check, so the host must subscribe before this
            // command can run.
            this.GoBackEvent();
        }


        /// <summary>
        /// 予測処理を実行。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private async void OnPrediction(object parameter)
        {
            LogSendManager.TrackEvent("PredictionStart");

            try
            {
                // The running state is set before awaiting so the progress layout shows while the
                // prediction runs.
                this.IsBeforePrediction = false;
                this.IsPredicting = true;
                this.IsAfterPrediction = false;

                using (var tokenSrc = new OperationTokenSource())
                {
                    // The field holds the token source only for this using block; OnCancel,
                    // OnClose and IsCancelling read it from there.
                    this.opTokenSrc = tokenSrc;

                    // Each progress report is copied into the bindable progress and remaining-time
                    // properties.
                    var ret = await Predict(this.predictionModel, this.training, tokenSrc, (progressValue, estimateTimeStr) =>
                    {
                        this.PredictionProgressValue = progressValue;
                        this.PredictionEstimateTimeStr = estimateTimeStr;
                    });

                    this.prediction = ret.Item1;
                    // Non-null error info from the core is kept as isSkipData and passed on to
                    // GoNextEvent after a successful save.
                    this.isSkipData = (ret.Item2 != null);

                    string predictFilePath = this.prediction.FilePath;
                    // When the prediction object carries no file path, the model's cache file for
                    // this training is read instead.
                    if (string.IsNullOrEmpty(predictFilePath))
                    {
                        predictFilePath = this.predictionModel.GetPredictionCacheFilePath(this.training);
                    }

                    this.predictGraphPlots = PredictionTimelinePreviewViewModel.CreatePredictGraphPlots(this.training, predictFilePath);

                    // データ数を補正した値を使用して1000点に制限
                    // 予測グラフ上限値は1000点 から 学習グラフの点数 を引いた値
                    var predictBaseTTimeRate = 1 - this.trainingTimeRate;

                    var predictPlotsCount = this.predictGraphPlots.GraphPlotsDataDictionary.Count;
                    // The prediction series get the rest of the budget: with a training rate of
                    // 0.8 and one class, ceil(1000 * 0.2 / 1) = 200 points.
                    var predictPlotMax = (int)Math.Ceiling(MaxTotalPlotCount * predictBaseTTimeRate / predictPlotsCount);

                    var predictLimGraphPlotsDict = new Dictionary<string, List<DateModel>>();
                    foreach (var predictDictionaryItem in this.predictGraphPlots.GraphPlotsDataDictionary)
                    {
                        predictLimGraphPlotsDict.Add(predictDictionaryItem.Key, GraphUtility.ReducePoint(predictDictionaryItem.Value, predictPlotMax));
                    }

                    // Only the main prediction lists are thinned; the upper and lower bound
                    // dictionaries keep one point per file row.
                    this.predictGraphPlots.GraphPlotsDataDictionary = predictLimGraphPlotsDict;

                    // Training and prediction plots are redrawn together before the token source
                    // is disposed.
                    this.UpdateGraph();
                }

                // Reached only when Predict completed; the wizard moves to its save phase and the
                // host is told to refresh its position display.
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
                this.Phase = PredictionWizardPhase.Save;
                this.UpdatePhaseEvent();

                this.IsBeforePrediction = false;
                this.IsPredicting = false;
                this.IsAfterPrediction = true;
            }
            catch (OperationCanceledException)
            {
                // On cancellation the state flags stay as they were and the host takes over
                // through CancelEvent.
                this.Logger.Warn("[Warn] PredictionTimelineInputPreviewViewModel - RunTraining Canceled.");
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
                this.CancelEvent();
                return;
            }
            catch (SodaCoreException sdex)
            {
                // Core errors are turned into a message id, text and manual link, with the
                // training as context, and handed to the host.
                this.Logger.Error(string.Format(
                    "[Error] PredictionTimelineInputPreviewViewModel - RunTraining Core ErrorCode = {0}", sdex.ErrorCode));
                string msgID;
                string manualLink;
                string manualText;
                var msg = SodaCoreWrapperUtility.GetSodaRetErrorMsgOnPredict(sdex.ErrorCode, out msgID, out manualLink, out manualText, sdex.GetErrorInfo(), this.training);
                this.ErrorEvent(msgID, msg, manualLink, manualText);
            }
            catch (SodaWrapperException stex)
            {
                // Wrapper errors and any other exception share the fixed cannot-read-training-file
                // message; only the log line differs.
                this.Logger.Error(string.Format(
                    "[Error] PredictionTimelineInputPreviewViewModel - RunTraining Wrapper Error = '{0}'", stex.Message ?? string.Empty));
                const string MsgID = "IDS_ProjectTop_CannotReadTrainFile";
                var msg = Properties.Resources.IDS_ProjectTop_CannotReadTrainFile;
                string manualLink = string.Empty;
                string manualText = string.Empty;
                this.ErrorEvent(MsgID, msg, manualLink, manualText);
            }
            catch (Exception ex)
            {
                this.Logger.Error(string.Format(
                    "[Error] PredictionTimelineInputPreviewViewModel - RunTraining ErrorMessage = '{0}'", ex.Message ?? string.Empty));
                const string MsgID = "IDS_ProjectTop_CannotReadTrainFile";
                var msg = Properties.Resources.IDS_ProjectTop_CannotReadTrainFile;
                string manualLink = string.Empty;
                string manualText = string.Empty;
                this.ErrorEvent(MsgID, msg, manualLink, manualText);
            }
            finally
            {
                // Clearing the field in every outcome makes IsCancelling false again and turns
                // later cancel calls into no-ops.
                this.opTokenSrc = null;
            }
        }


        /// <summary>
        /// Asks for confirmation and on OK signals the live token source, if any; if the running
        /// prediction then stops with OperationCanceledException, OnPrediction's cancellation
        /// branch handles it.
        /// </summary>
        private async void OnCancel(object parameter)
        {
            LogSendManager.TrackEvent("PredictionCancel");
            var result = await MsgBoxPresenter.ShowMessageBoxAsync("PredictionCancelConfirmDialog", null, Resources.IDS_Prediction_CancelConfirmDlg_Msg, MsgButtonStyle.OKCancel);

            if (result == MsgResultState.OK)
            {
                this.opTokenSrc?.Cancel();

                // Forces WPF to re-query CanExecute so Close and Cancel become disabled now that
                // IsCancelling is true.
                CommandManager.InvalidateRequerySuggested();
            }
        }


        private async void OnSave(object parameter)
        {
            // Saving is ignored until a prediction has finished, because prediction is still null
            // before that.
            if (!this.IsAfterPrediction)
            {
                return;
            }
            LogSendManager.TrackEvent("BrowsePredictionResultPath");

            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.FilterIndex = 1;
            dialog.Filter = Resources.IDS_OFD_CSVFilter;
            // ShowDialog returns a nullable bool, and Value is true only when the user confirmed a
            // file name.
            if (dialog.ShowDialog().Value)
            {
                // On success the host moves to the next page with the chosen path and the skip
                // flag; on failure the user chooses to close with OK or stay with Cancel.
                if (this.predictionModel.ExportPredictionResultFile(this.training, this.prediction, dialog.FileName))
                {
                    this.GoNextEvent(dialog.FileName, this.isSkipData);
                }
                else
                {
                    var Message1 = Resources.IDS_PredictionProgress_FailedResultSave;
                    var result = await MsgBoxPresenter.ShowMessageBoxAsync("FailedSaveConfirmDialog", null, Message1, MsgButtonStyle.OKCancel);

                    if (result == MsgResultState.OK)
                    {
                        this.CallCloseEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Pushes both plot sets to the graph view model and rebuilds the legend from the training
        /// series; the prediction plots are null until a prediction has run.
        /// </summary>
        private void UpdateGraph()
        {
            if (this.trainingGraphPlots == null)
            {
                return;
            }

            this.GraphViewModel.SetPlot(this.trainingGraphPlots, this.predictGraphPlots);

            this.LegendCollection = this.graphModel.CreateLegendCollection(this.trainingGraphPlots.GraphPlotsDataDictionary);
            // The legend is hidden only when it has exactly one entry with empty text, the single
            // unnamed series case; two or more entries always show it.
            this.IsLegendExist = (this.LegendCollection.Count != 1) || (!string.IsNullOrEmpty(this.LegendCollection.FirstOrDefault().Text));

            return;
        }

        /// <summary>
        /// Builds a Prediction stamped with the current time through the culture helper, with the
        /// label, original-data, reason and omit-ID flags off. It runs the model's PredictionEx
        /// with the token source and progress callback and no data combining, then returns the
        /// Prediction with the error info from the result's first element.
        /// </summary>
        private static async Task<Tuple<Prediction, ErrorInfoWrapper>> Predict(PredictionProgressModel model, Training training, OperationTokenSource operationTokenSource, Action<double, string> progressCallback)
        {
            Prediction prediction = null;
            ErrorInfoWrapper errorInfo = null;
            var now = DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
            prediction = new Prediction(now)
            {
                IsAutoCreatePredictionFile = true,
                IsLabelOut = false,
                IsAddOriginalData = false,
                IsAddPredictionReasons = false,
                IsOmitID = false,
                PrimaryColumnName = string.Empty,
                PredictionDataPath = string.Empty,
                InputPredictionDataPath = string.Empty,
                Date = now,
            };

            var result = await model.PredictionEx(training, prediction, "",
            operationTokenSource, progressCallback, isExecuteDataCombine: false);
            errorInfo = result.Item1;

            return Tuple.Create(prediction, errorInfo);
        }

        /// <summary>
        /// 入力された日時文字列を以下のいずれかのフォーマットで解析して日時情報を取得する
        /// 「yyyy-MM-dd HH:mm:ss」「yyyy-MM-dd HH:mm」「yyyy-MM-dd HH」「yyyy-MM-dd」「yyyy-MM」「yyyy」
        /// </summary>
        /// <param name="timeStr">パース対象の文字列time</param>
        /// <param name="dateTime">フォーマットにあわせて変更後の情報</param>
        /// <returns>いずれかのフォーマットに合致したかどうか</returns>
        private static bool TryParseDateTime(string timeStr, out DateTime dateTime)
        {
            // Formats run from most to least specific and the first exact match wins, so a string
            // with a time part never falls to a date-only format; the null provider means the
            // current culture is used.
            var formats = new[]
            {
                "yyyy-MM-dd HH:mm:ss",
                "yyyy-MM-dd HH:mm",
                "yyyy-MM-dd HH",
                "yyyy-MM-dd",
                "yyyy-MM",
                "yyyy",
            };

            foreach (var format in formats)
            {
                if (DateTime.TryParseExact(timeStr, format, null, System.Globalization.DateTimeStyles.None, out dateTime))
                {
                    return true;
                }
            }

            // Assigned on failure too, because out parameters must be set; callers keep the
            // DateModel's existing time when this returns false.
            dateTime = default(DateTime);
            return false;
        }

        /// <summary>
        /// Reads the prediction output file into column arrays and turns each row into one point
        /// per class for the prediction, upper-bound and lower-bound series, tracking the value
        /// range of the prediction column.
        /// </summary>
        private static TimelineGraphViewModel.GraphPlots CreatePredictGraphPlots(Training training, string predictFilePath)
        {
            double predictDataValueMin = 0;
            double predictDataValueMax = 0;
            var predictGraphPlotsDictionary = new Dictionary<string, List<DateModel>>();
            var predictUpperGraphPlotsDictionary = new Dictionary<string, List<DateModel>>();
            var predictLowerGraphPlotsDictionary = new Dictionary<string, List<DateModel>>();

            // dataArray is indexed by column first and row second, as the loop reads
            // dataArray[column][row].
            SodaCoreWrapperUtility.ReadRawData(predictFilePath, -1, out var headers, out var dataArray);

            int timelineIndex;
            int predictIndex;
            int classIndex;
            int upperIndex;
            int lowerIndex;
            // Without a series name there is no class column, so time, prediction, upper and lower
            // sit at columns 0 to 3; with one, column 0 holds the class and the rest shift right
            // by one.
            if (string.IsNullOrEmpty(training.TimelinePredSeriesName))
            {
                timelineIndex = 0;
                predictIndex = 1;
                classIndex = -1;
                upperIndex = 2;
                lowerIndex = 3;
            }
            else
            {
                timelineIndex = 1;
                predictIndex = 2;
                classIndex = 0;
                upperIndex = 3;
                lowerIndex = 4;
            }

            // The row count is taken from column 0, so every other column read below must have at
            // least that many rows.
            var length = dataArray[0].Length;
            for (var i = 0; i < length; i++)
            {
                DateModel data = new DateModel();
                DateModel dataUpper = new DateModel();
                DateModel dataLower = new DateModel();
                // Rows whose time or value does not parse still become points, keeping DateModel's
                // defaults for the missing field.
                if (PredictionTimelinePreviewViewModel.TryParseDateTime(dataArray[timelineIndex][i], out var dateTime))
                {
                    data.DateTime = dateTime;
                    dataUpper.DateTime = dateTime;
                    dataLower.DateTime = dateTime;
                }

                if (double.TryParse(dataArray[predictIndex][i], out var doubleData))
                {
                    data.Value = doubleData;

                    // The range is seeded from row 0 and widened by later rows; for example,
                    // values 5, 3 and 9 give min 3 and max 9.
                    if (i == 0)
                    {
                        predictDataValueMin = doubleData;
                        predictDataValueMax = doubleData;
                    }
                    else
                    {
                        if (data.Value < predictDataValueMin)
                        {
                            predictDataValueMin = data.Value;
                        }

                        if (data.Value > predictDataValueMax)
                        {
                            predictDataValueMax = data.Value;
                        }
                    }
                }

                // Bound values are read only when the training has a prediction interval;
                // otherwise the bound points carry only the time.
                if (training.IsPredictionInterval)
                {
                    if (double.TryParse(dataArray[upperIndex][i], out doubleData))
                    {
                        dataUpper.Value = doubleData;
                    }

                    if (double.TryParse(dataArray[lowerIndex][i], out doubleData))
                    {
                        dataLower.Value = doubleData;
                    }
                }

                // With no class column every row falls under the empty-string key, giving a single
                // series.
                var className = string.Empty;
                if (classIndex >= 0)
                {
                    className = dataArray[classIndex][i];
                }

                // The three dictionaries get each new key together, so for a class their lists
                // always hold the same number of points in row order.
                if (!predictGraphPlotsDictionary.ContainsKey(className))
                {
                    predictGraphPlotsDictionary.Add(className, new List<DateModel>());
                    predictUpperGraphPlotsDictionary.Add(className, new List<DateModel>());
                    predictLowerGraphPlotsDictionary.Add(className, new List<DateModel>());
                }

                predictGraphPlotsDictionary[className].Add(data);
                predictUpperGraphPlotsDictionary[className].Add(dataUpper);
                predictLowerGraphPlotsDictionary[className].Add(dataLower);
            }

            // The value range comes from the prediction column only, not from the bounds.
            var ret = new TimelineGraphViewModel.GraphPlots()
            {
                GraphPlotsDataDictionary = predictGraphPlotsDictionary,
                UpperBoundPlotsDataDictionary = predictUpperGraphPlotsDictionary,
                LowerBoundPlotsDataDictionary = predictLowerGraphPlotsDictionary,
                DataValueMin = predictDataValueMin,
                DataValueMax = predictDataValueMax,
            };

            return ret;
        }
    }
}
