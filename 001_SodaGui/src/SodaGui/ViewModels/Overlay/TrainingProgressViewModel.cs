/*
 * Runs one model training from a wizard page and shows its progress. OnLoaded starts
 * Model.RunTraining on a worker thread and starts two System.Timers timers. The 500 ms timer reads
 * Model.LearningState and the console text under a lock and advances the per-stage
 * TrainingProgressItems, the overall percentage and the remaining time. The 5 s timer refreshes
 * the total-time figure from the model. The timer handler, SetProgressTime and SetRemainingTime
 * share the stage-time table, the total time and the queue of stage animations still to play. When
 * the run ends, OnLoaded waits for that queue to drain, stops the timers, reports any failure
 * through Result, marks the page finished and writes dataset and analysis logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using log4net;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Models;
using SodaGui.Models.Overlay;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Utility;
using SodaGui.Properties;
using System.Windows.Documents;

namespace SodaGui.ViewModels.Overlay
{
    class TrainingProgressViewModel : TrainingWizardPageViewModelBase
    {
        /// <summary>
        /// Estimated timing of one learning stage, built from Model.EstimateProcessTime.
        /// ProcessingTime is the stage's estimated duration, which the poll handler compares with
        /// elapsed milliseconds. CumulativeTime is the sum of the estimates counted before the
        /// stage's last estimate entry.
        /// </summary>
        private class LearningStateTime
        {
            public LearningStateTime()
            {
                ProcessingTime = 0;
                CumulativeTime = 0;
            }

            public LearningStateTime(long processingTime, long cumulativeTime)
            {
                ProcessingTime = processingTime;
                CumulativeTime = cumulativeTime;
            }

            public long ProcessingTime
            {
                get;
                set;
            }

            public long CumulativeTime
            {
                get;
                set;
            }
        }

        /// <summary>
        /// The model train training of interest
        /// </summary>
        private Training training;

        /// <summary>
        /// The overall training progress value
        /// </summary>
        private double _trainingProgressValue;

        /// <summary>
        /// The cancel command
        /// </summary>
        public ICommand CancelCmd { get; set; }

        /// <summary>
        /// The ok command
        /// </summary> 
        public ICommand OkCmd { get; set; }

        /// <summary>
        /// Gets and sets the train progress value
        /// </summary>
        public double TrainingProgressValue
        {
            get
            {
                return _trainingProgressValue;
            }
            set
            {
                SetProperty(ref _trainingProgressValue, value);
            }
        }

        private string _remainingTime;
        /// <summary>
        /// Gets and sets the Remaining Time
        /// </summary>
        public string RemainingTime
        {
            get
            {
                return _remainingTime;
            }
            set
            {
                SetProperty(ref _remainingTime, value);
            }
        }


        /// <summary>
        /// currentLearningState is the stage shown in the view. It can lag the model's stage while
        /// queued stage animations play. oldLearningState is the model stage seen on the previous
        /// poll.
        /// </summary>
        private LearningState currentLearningState = LearningState.None;
        private LearningState oldLearningState = LearningState.None;
        /// <summary>
        /// Denominator for overall progress. It starts as the sum of all stage estimates, and
        /// SetRemainingTime replaces it every 5 s once those estimates are built. While it is 0,
        /// SetProgressTime reports 0 % and no countdown.
        /// </summary>
        private long totalLearningStateTime;

        /// <summary>
        /// One entry per LearningState, including Done, added in OnLoaded. The poll handler indexes
        /// it directly, so every state the model can report must have an entry before the first
        /// poll.
        /// </summary>
        private Dictionary<LearningState, LearningStateTime> learningStateDict = new Dictionary<LearningState, LearningStateTime>();

        /// <summary>
        /// Becomes true after the first stage change, when the estimates are folded into
        /// learningStateDict. It also gates SetRemainingTime, so the model's remaining-time value
        /// is not used before the estimates exist.
        /// </summary>
        private bool isInitialLearningStateDict = false;

        /// <summary>
        /// Moment the current model stage was first observed; the elapsed time within a stage is
        /// measured from here.
        /// </summary>
        private DateTime stateStartTime = DateTime.MinValue;

        /// <summary>
        /// Non-null only while RunTraining is in progress. CanCancel returns false whenever it is
        /// null, which disables cancelling before and after the run.
        /// </summary>
        protected OperationTokenSource opTokenSrc = null;

        /// <summary>
        /// Raised from the IsLearningFinish setter on every assignment, after Phase has been
        /// updated.
        /// </summary>
        public event Action UpdatePhaseEvent;


        /// <summary>
        /// Result Delegate
        /// </summary>
        public MsgResultDelegate Result { get; set; }

        /// <summary>
        /// Gets or sets the Model corresponding to this View
        /// </summary>
        protected TrainingProgressModel Model { get; private set; }



        /// <summary>
        /// Gets image change
        /// </summary>
        public List<LearningState> StillImageChangeList { get; private set; }

        /// <summary>
        /// Whether the training has finished
        /// </summary>
        private bool _isLearningFinish;


        /// <summary>
        /// コレクション：TrainingProgressの機械学習進捗リスト
        /// </summary>
        private ObservableCollection<TrainingProgressItem> progressItems =
            new ObservableCollection<TrainingProgressItem>();

        /// <summary>
        /// Stage rows bound by the view. OnLoaded replaces this collection with the five stages in
        /// display order. FindTrainingProgressItem searches it, so a state with no row (Done)
        /// yields null.
        /// </summary>
        public ObservableCollection<TrainingProgressItem> ProgressItems
        {
            get { return progressItems; }
            set
            {
                SetProperty(ref progressItems, value);
            }
        }

        /// <summary>
        /// プロパティ：TrainingProgressの進捗ステータス
        /// </summary>
        private ImageTimerState timerState;
        /// <summary>
        /// State bound by the view; the constructor sets it to None.
        /// </summary>
        public ImageTimerState TimerState
        {
            get
            {
                return timerState;
            }

            set
            {
                SetProperty(ref timerState, value);
            }
        }

        /// <summary>
        /// プロパティ：TrainingProgressの進捗時間
        /// </summary>
        private TimeSpan progressTime;
        /// <summary>
        /// Set on each stage change from that stage's estimate divided by 32, in milliseconds,
        /// seconds or minutes depending on size.
        /// </summary>
        public TimeSpan ProgressTime
        {
            get
            {
                return progressTime;
            }

            set
            {
                SetProperty(ref progressTime, value);
            }
        }

        /// <summary>
        /// プロパティ：TrainingProgressの進捗ステータス―未作成分
        /// </summary>
        private ImageSource noneImage;
        public ImageSource NoneImage
        {
            get
            {
                return noneImage;
            }

            set
            {
                SetProperty(ref noneImage, value);
            }
        }

        /// <summary>
        /// プロパティ：TrainingProgressの進捗ステータス―完了分
        /// </summary>
        private ImageSource doneImage;
        public ImageSource DoneImage
        {
            get
            {
                return doneImage;
            }

            set
            {
                SetProperty(ref doneImage, value);
            }
        }

        /// <summary>
        /// コレクションリスト：プログレス表示用画像
        /// </summary>
        private ObservableCollection<ImageSource> circleRateImagesCollection;
        /// <summary>
        /// Thirty-one frame images loaded in order by CreateDispImageColection.
        /// </summary>
        public ObservableCollection<ImageSource> CircleRateImagesCollection
        {
            get
            {
                return circleRateImagesCollection;
            }

            set
            {
                SetProperty(ref circleRateImagesCollection, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the training has finished
        /// </summary>
        public bool IsLearningFinish
        {
            get
            {
                return _isLearningFinish;
            }
            // Assigning false (done by the constructor) puts the wizard in the Training phase.
            // Assigning true puts it in Complete and makes both timer handlers return immediately.
            set
            {
                SetProperty(ref _isLearningFinish, value);
                if (value)
                {
                    Phase = TrainingWizardPhase.Complete;
                }
                else
                {
                    Phase = TrainingWizardPhase.Training;
                }

                UpdatePhaseEvent?.Invoke();
            }
        }

        public LearningState CurrentLerningState
        {
            get
            {
                return currentLearningState;
            }

            private set
            {
                SetProperty(ref currentLearningState, value);
            }
        }

        private Dictionary<LearningState, BitmapImage> lerningImageDictionary = new Dictionary<LearningState, BitmapImage>();
        /// <summary>
        /// Per-stage images keyed by LearningState, filled once in CreateDispImageColection.
        /// </summary>
        public Dictionary<LearningState, BitmapImage> LerningImageDctionary
        {
            get
            {
                return lerningImageDictionary;
            }

            private set
            {
                SetProperty(ref lerningImageDictionary, value);
            }
        }

        private string learningStatusStr;
        public string LearningStatusStr
        {
            get
            {
                return learningStatusStr;
            }

            private set
            {
                SetProperty(ref learningStatusStr, value);
            }
        }
        private string consoleText;
        public string ConsoleText
        {
            get
            {
                return consoleText;
            }

            set
            {
                SetProperty(ref consoleText, value);
            }
        }

        private bool isTimelineLearn = false;
        public bool IsTimelineLearn
        {
            get
            {
                return isTimelineLearn;
            }

            private set
            {
                SetProperty(ref isTimelineLearn, value);
            }
        }

        /// <summary>
        /// Latest console text for each state the model has reported, overwritten on every poll.
        /// The view shows the entry for CurrentLerningState.
        /// </summary>
        public Dictionary<LearningState, string> ConsoleDict { get; private set; }

        /// <summary>
        /// Outcome of the run, assigned only after the finally block in OnLoaded completes.
        /// </summary>
        public MsgResultState ResultState { get; private set; }

        /// <summary>
        /// Used as the enumerate limit for the dataset statistics log and as the most invalid
        /// series names listed in the warning box.
        /// </summary>
        private readonly int INVALID_COLUMN_ENUMERATE_COUNT = 10;

        /// <summary>
        /// Creates a new instance of the TrainingProgressViewModel class
        /// </summary>
        /// <param name="tm">The training to run</param>
        public TrainingProgressViewModel(Training tm)
            : base(TrainingWizardPhase.Training)
        {
            // Close is allowed while a cancel is possible or after finishing. OnClose then routes
            // to OnOk or OnCancel.
            CloseCmd = new SimpleCommand(OnClose, CanClose);
            CancelCmd = new SimpleCommand(OnCancel, CanCancel);
            OkCmd = new SimpleCommand(OnOk, null);

            this.Model = new TrainingProgressModel();
            training = tm;
            TrainingProgressValue = 0;
            RemainingTime = string.Empty;
            IsLearningFinish = false;
            LearningStatusStr = Resources.IDS_Training_Progress;

            CircleRateImagesCollection = new ObservableCollection<ImageSource>();


            ProgressTime = new TimeSpan();
            TimerState = ImageTimerState.None;

            StillImageChangeList = new List<LearningState>();
            ConsoleDict = new Dictionary<LearningState, string>();
            // Loads the status images once. Calling it again would throw, because the dictionary
            // Add calls reject duplicate keys.
            CreateDispImageColection();

        }

        private bool isOnLoaded = false;
        /// <summary>
        /// Implementation of the View's Loaded event
        /// </summary>
        /// <param name="sender">a reference to the object which raised the event</param>
        /// <param name="e">event callback data</param>
        public async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The view's Loaded event can fire more than once. Without this guard, the
            // learningStateDict.Add calls below would throw on duplicate keys and a second
            // training would start.
            if (isOnLoaded == true)
            {
                return;
            }
            isOnLoaded = true;

            IsTimelineLearn = (training.PredictionType == PredictionType.TimelinePrediction);

            TrainingProgressValue = 0.0;
            RemainingTime = string.Empty;

            training.TrainingEvaluationStartTime = DateTime.Now.ConvertCurrentCultureDatetime();

            ObservableCollection<TrainingProgressItem> items = new ObservableCollection<TrainingProgressItem>();
            // Rows must follow the order of the LearningState values, because the poll handler
            // walks stages by incrementing the enum value.
            items.Add(new TrainingProgressItem(LearningState.None, Resources.IDS_ModelSetting_Training_State_None));
            items.Add(new TrainingProgressItem(LearningState.CalculateDataSetStat, Resources.IDS_ModelSetting_Training_State_CalculateDataSetStat));
            items.Add(new TrainingProgressItem(LearningState.Learning, Resources.IDS_ModelSetting_Training_State_Learning));
            items.Add(new TrainingProgressItem(LearningState.Evaluator, Resources.IDS_ModelSetting_Training_State_Evaluator));
            items.Add(new TrainingProgressItem(LearningState.Analysis, Resources.IDS_ModelSetting_Training_State_Analysis));
            ProgressItems = items;
            oldLearningState = LearningState.None;
            stateStartTime = DateTime.Now.ConvertCurrentCultureDatetime();
            // The entries must exist before the synchronous poll below, which indexes
            // learningStateDict by the current state.
            learningStateDict.Add(LearningState.None, new LearningStateTime());
            learningStateDict.Add(LearningState.CalculateDataSetStat, new LearningStateTime());
            learningStateDict.Add(LearningState.Learning, new LearningStateTime());
            learningStateDict.Add(LearningState.Evaluator, new LearningStateTime());
            learningStateDict.Add(LearningState.Analysis, new LearningStateTime());
            learningStateDict.Add(LearningState.Done, new LearningStateTime());

            isInitialLearningStateDict = false;

            totalLearningStateTime = 0;
            // Runs one poll on the UI thread with null event args, so bindings show the starting
            // state before the timers begin.
            ProgressPoolingTimerEvent(this, null);

            //リモート用にダミーの時間を追加
            ProgressTime = new TimeSpan(0, 0, 0, 0, 100);

            FindTrainingProgressItem(LearningState.None).SetProgressPos(1);

            // The using blocks dispose both timers and the token source when the run and its
            // follow-up work end. opTokenSrc is cleared in the finally block before that happens.
            using (var tmElapsed = new System.Timers.Timer())
            using (var tmRemaining = new System.Timers.Timer())
            using (var tokenSrc = new OperationTokenSource())
            {
                SodaGuiResult result = SodaGuiResult.Success;
                MsgResultState msgState = MsgResultState.None;
                object exceptionInfo = null;

                // Publishing the token makes CanCancel true for the length of the run.
                opTokenSrc = tokenSrc;
                // System.Timers.Timer without a SynchronizingObject raises Elapsed on thread-pool
                // threads. Both handlers therefore run off the UI thread and can overlap with each
                // other.
                tmElapsed.Elapsed += ProgressPoolingTimerEvent;
                tmElapsed.Interval = 500;//0.5秒periodic
                tmElapsed.AutoReset = true;
                tmElapsed.Start();
                tmRemaining.Elapsed += SetRemainingTime;
                tmRemaining.Interval = 5000;//5秒periodic
                tmRemaining.AutoReset = true;
                tmRemaining.Start();

                try
                {
                    try
                    {
                        tokenSrc.GetCancelToken();
                        // Training runs on a worker thread. The await resumes on the UI context,
                        // so the code below runs on the UI thread. A non-success result is stored
                        // as the error info.
                        result = await Task.Run(() => { return this.Model.RunTraining(this.training, tokenSrc); });

                        if (result == SodaGuiResult.Success)
                        {
                            //最後のアニメーションが動くのを待つ
                            await Task.Delay(2500);
                        }

                        if (result == SodaGuiResult.Success)
                        {

                            msgState = MsgResultState.OK;
                        }
                        else
                        {
                            msgState = MsgResultState.Error;
                            exceptionInfo = result;
                        }

                    }
                    catch (OperationCanceledException)
                    {
                        Logger.Warn("[Warn] TrainingProgressViewModel - RunTraining Canceled.");
                        msgState = MsgResultState.Cancel;

                    }
                    catch (SodaCoreException ex)
                    {
                        Logger.Error(string.Format("[Error] TrainingProgressViewModel - RunTraining Core ErrorCode = {0}", ex.ErrorCode));
                        msgState = MsgResultState.Error;
                        exceptionInfo = ex;
                    }
                    catch (SodaWrapperException ex)
                    {
                        var errMessage = ex.Message ?? string.Empty;
                        Logger.Error(string.Format("[Error] TrainingProgressViewModel - RunTraining Wrapper Error = '{0}'", errMessage));
                        msgState = MsgResultState.Error;
                    }
                    catch (Exception ex)
                    {
                        var errMessage = ex.Message ?? string.Empty;
                        Logger.Error(string.Format("[Error] TrainingProgressViewModel - RunTraining ErrorMessage = '{0}'", errMessage));
                        msgState = MsgResultState.Error;
                    }
                }
                finally
                {
                    // On success, this waits one second at a time until the poll timer has played
                    // every queued stage animation. The timers must still be running here, because
                    // only the poll handler removes entries from the list.
                    if (msgState == MsgResultState.OK)
                    {
                        while (this.StillImageChangeList.Any())
                        {
                            await Task.Delay(1000);
                        }
                    }

                    // Clearing the token first makes CanCancel false. The token source is disposed
                    // by its using block shortly after.
                    opTokenSrc = null;
                    tmElapsed.Stop();
                    tmRemaining.Stop();

                    this.ConsoleText = this.Model.ConsoleObj.Text;

                    CloseCancelDialog();
                    // XGBモデルの選択状況追加
                    LogSendManager.SetLogElement(LogKeyName.XGBModelSelectedId, this.Model.MsgXGBSelectedId);
                    // NNモデルの選択状況追加
                    LogSendManager.SetLogElement(LogKeyName.NNModelSelectedId, this.Model.MsgNNSelectedId);

                    // Failures and cancels are reported here with an array holding the error info
                    // and the training. Success is reported later, by OnOk, when the user
                    // confirms.
                    if (msgState != MsgResultState.OK)
                    {
                        exceptionInfo = new object[] { exceptionInfo, this.training };
                        this.Result?.Invoke(msgState, exceptionInfo);
                    }
                }
                this.ResultState = msgState;
                // Setting this after the finally block stops further timer work and switches the
                // phase to Complete. It also runs for cancelled and failed runs.
                IsLearningFinish = true; //学習終了処理
                TrainingProgressValue = 100;
                RemainingTime = Resources.IDS_TrainingProgress_TimerEnd;
                LearningStatusStr = Resources.IDS_Training_Finish;

                // Any exception in the logging and warning block is caught and only logged, so it
                // cannot undo the finished state set above.
                try
                {
                    // データセット統計情報のログ出力
                    LogSendManager.SetDatasetStaticLog(new List<ColumnListWrapper> { training.Core.DataSetStatistics.GetColumnList() }, INVALID_COLUMN_ENUMERATE_COUNT);

                    // 解析結果のログ出力
                    LogSendManager.SetAnalysisLog(training.Core.AnalysisResult, training);

                    // ターゲット名
                    int displayTargetLength = training.PredictionTargetName.Length < 100 ? training.PredictionTargetName.Length : 100;
                    // 外れ値の処理にて欠落行を挿入されているタイムラインデータ領域数
                    TimeLineForecastInfoWrapper timelineWrapper = training.Core.DataSetStatistics?.GetTimeLineForecastInfo();
                    // Treated as 0 when the statistics or the timeline info is null, which skips
                    // the warning.
                    int invalidSeriesCount = timelineWrapper?.GetInvalidSeriesCount() ?? 0;

                    if (0 < invalidSeriesCount)
                    {
                        // Each name is passed through ShortenMid(9). A null list from the
                        // conversion leaves the result null, which the check below handles.
                        List<string> invalidSeriesNameList = timelineWrapper.GetInvalidSeriesNameList().ConvertWrapperList()?.Select(str => str?.ShortenMid(9))?.ToList();

                        if (invalidSeriesNameList != null&&invalidSeriesNameList.Any())
                        {
                            int invalidSeriesCounts = invalidSeriesNameList.Count;
                            string messageColumnEnumerate = "";

                            // 一覧表示数以下であれば最後まで表示する。
                            if (invalidSeriesCounts <= INVALID_COLUMN_ENUMERATE_COUNT)
                            {
                                messageColumnEnumerate += string.Join(",", invalidSeriesNameList);

                            }
                            else//超えてたら途中までしか表示しない。
                            {
                                int overCount = invalidSeriesCounts > INVALID_COLUMN_ENUMERATE_COUNT ? invalidSeriesCounts - INVALID_COLUMN_ENUMERATE_COUNT : 0;

                                string invalidSeriesCountMsg = string.Format(Resources.IDS_PredictionDataInput_InvalidSeries_OmitCount, overCount);
                                messageColumnEnumerate += string.Concat
                                    (string.Join(", ", invalidSeriesNameList.Take(INVALID_COLUMN_ENUMERATE_COUNT)), ",", invalidSeriesCountMsg);
                            }

                            //　警告タイトルメッセージ(IDS...)
                            string invalidSeriesTitle = Resources.IDS_ModelSetting_InvalidSeries;
                            // 過去にデータが足りなくて補完／同時刻データに関する警告(IDS..)
                            string overText = Resources.IDS_TimelineEdit_CommonError_ManualLink;
                            // 異常値を検出したデータ数の警告(IDS...)
                            string invalidText = Resources.IDS_TimelineEdit_DuplicatedTimestamp_ManualText;

                            // Shows an OK-only warning box whose callback closes the
                            // overlay-on-overlay. The three texts built above are passed in the
                            // trailing arguments.
                            MsgBoxPresenter.ShowMessageBox(nameof(Resources.IDS_ModelSetting_InvalidSeries), null, invalidSeriesTitle,
                                (MsgResultDelegate)((boxState, isOverlayOnOverlay) => OverlayOnOverlayViewModel.Instance.CloseOverlay()),
                                MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, false, true, true, false, null, string.Empty, messageColumnEnumerate, overText, invalidText, false, false);
                        }
                    }

                    // ターゲット名のログ出力
                    LogSendManager.SetLogElement(LogKeyName.TargetColumnName, training.PredictionTargetName.Substring(0, displayTargetLength));
                }
                catch (Exception ex)
                {
                    var errMessage = ex.Message ?? string.Empty;
                    Logger.Error(string.Format("[Error] TrainingProgressViewModel - SetDatasetStaticLog ErrorMessage = '{0}'", errMessage));
                }
            }
        }

        /// <summary>
        /// プログレス更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressPoolingTimerEvent(object sender, ElapsedEventArgs e)
        {
            if (IsLearningFinish)
            {
                return;
            }
            // Serializes overlapping ticks and the initial direct call, because all of them mutate
            // the shared stage timing and the animation queue.
            lock (this)
            {
                LearningState latestLearningState = Model.LearningState;
                // This local keeps the previous stage after the field is updated below, so the
                // later transition checks still see the change that happened on this tick.
                LearningState oldLearningState = this.oldLearningState;
                DateTime currentTime = DateTime.Now.ConvertCurrentCultureDatetime();
                TimeSpan elapsedTimeSpan = currentTime - stateStartTime;
                //処理終了時間
                TimeSpan remainingTimeSpan = currentTime - Model.LearningStartDate;

                ConsoleObject co = Model.ConsoleObj;
                // Equivalent to a key lookup. Each tick overwrites the text stored for the model's
                // current console state.
                if (ConsoleDict.Any(c => c.Key == co.state))
                {
                    ConsoleDict[co.state] = co.Text;
                }
                else
                {
                    ConsoleDict.Add(co.state, co.Text);
                }

                string newConsole = string.Empty;
                if (ConsoleDict.TryGetValue(CurrentLerningState, out newConsole))
                {
                    ConsoleText = newConsole;
                }

                int newTimeSeconds = 0;
                long elapsedTime = 0;

                TrainingProgressItem state;

                // Same stage as the last tick: the elapsed time is capped at the stage estimate.
                // For example, an estimate of 4000 with 5200 elapsed gives 4000, which the stage
                // bar later clamps to 99 %.
                if (latestLearningState == oldLearningState)
                {
                    elapsedTime = (long)elapsedTimeSpan.TotalMilliseconds;
                    if (elapsedTime > learningStateDict[oldLearningState].ProcessingTime)
                    {
                        elapsedTime = learningStateDict[oldLearningState].ProcessingTime;
                    }
                }
                else
                {
                    // Done once, on the first stage change, because that is the first point where
                    // the estimates are read. Until then the stage estimates are 0 and the stage
                    // bar stays at 0.
                    if (!isInitialLearningStateDict)
                    {
                        long cumulativeTime = 0;
                        LearningStateTime lst;
                        for (int i = 0; i < Model.EstimateProcessTime.Count; i++)
                        {
                            LearningState learningState = LearningState.None;
                            // Maps each estimate entry's code to a display stage. Codes outside
                            // these cases are skipped and add nothing to the running total.
                            switch (Model.EstimateProcessTime[i].Item1)
                            {
                                case 0:
                                case 7:
                                case 8:
                                case 9:
                                case 10:
                                    learningState = LearningState.CalculateDataSetStat;
                                    break;
                                case 1:
                                    learningState = LearningState.Learning;
                                    break;
                                case 2:
                                    learningState = LearningState.Evaluator;
                                    break;
                                case 3:
                                case 4:
                                    learningState = LearningState.Analysis;
                                    break;
                                default:
                                    break;

                            }

                            if (learningState != LearningState.None)
                            {
                                // Example entries (0, 1000), (7, 500), (1, 3000).
                                // CalculateDataSetStat gets ProcessingTime 1500 and CumulativeTime
                                // 1000. Learning gets ProcessingTime 3000 and CumulativeTime 1500.
                                lst = learningStateDict[learningState];
                                if (lst != null)
                                {
                                    lst.ProcessingTime += Model.EstimateProcessTime[i].Item2;
                                    lst.CumulativeTime = cumulativeTime;
                                }
                                cumulativeTime += Model.EstimateProcessTime[i].Item2;
                            }
                        }

                        // Done has no duration of its own; its cumulative time equals the sum of
                        // all mapped estimates.
                        lst = learningStateDict[LearningState.Done];
                        if (lst != null)
                        {
                            lst.ProcessingTime = 0;
                            lst.CumulativeTime = cumulativeTime;
                        }

                        // Done and None contribute 0, so the total equals the sum of the four
                        // stage estimates.
                        foreach (KeyValuePair<LearningState, LearningStateTime> stateTime in learningStateDict)
                        {
                            totalLearningStateTime += stateTime.Value.ProcessingTime;
                        }
                        // 計算プロセスタイムをログに格納
                        string estimatedTimeListMsec = $"{learningStateDict[LearningState.CalculateDataSetStat].ProcessingTime.ToString()}_{learningStateDict[LearningState.Learning].ProcessingTime.ToString()}_{learningStateDict[LearningState.Evaluator].ProcessingTime.ToString()}_{learningStateDict[LearningState.Analysis].ProcessingTime.ToString()}";
                        // Integer division truncates the logged total to whole seconds; for
                        // example, 12345 becomes "12". The per-stage list is logged with "_"
                        // separators.
                        LogSendManager.SetLogElement(LogKeyName.TrainEvalEstimatedTimeSec, (totalLearningStateTime / 1000).ToString());
                        LogSendManager.SetLogElement(LogKeyName.EstimatedTimeListMsec, estimatedTimeListMsec);

                        isInitialLearningStateDict = true;
                    }
                    // A new stage restarts the stage clock, so its bar starts from 0.
                    this.oldLearningState = latestLearningState;
                    stateStartTime = currentTime;

                    elapsedTime = 0;
                }

                // On a stage change, the old stage's bar is completed if it was running. Then
                // every stage from the old one up to, but not including, the new one is queued for
                // its closing animation unless its row is already finished.
                if (latestLearningState != oldLearningState)
                {
                    LearningState tmpLearningState = oldLearningState;
                    state = FindTrainingProgressItem(tmpLearningState);
                    if (state != null && state.State == ImageTimerState.Progress)
                    {
                        state.SetProgressPos(100);
                    }
                    // Steps one enum value at a time. For example, moving from None to Learning
                    // queues None and CalculateDataSetStat. Distinct keeps each stage once, in
                    // first-queued order.
                    while (latestLearningState != tmpLearningState)
                    {
                        if (!FindTrainingProgressItem(tmpLearningState).IsFinishTrainingItem)
                        {
                            StillImageChangeList.Add(tmpLearningState);
                        }
                        try
                        {
                            tmpLearningState = (LearningState)Enum.ToObject(typeof(LearningState), ((int)tmpLearningState) + 1);
                            StillImageChangeList = StillImageChangeList.Distinct().ToList();
                        }
                        catch (Exception)
                        {
                            tmpLearningState = latestLearningState;
                        }

                    }

                    // The integer cast happens before the division. Worked values: an estimate of
                    // 16000 gives 500 ms. An estimate of 64000 gives 2000, which becomes 2 s. An
                    // estimate of 3840000 gives 120000, which becomes 2 minutes. Done's estimate
                    // of 0 gives 0.
                    newTimeSeconds = (int)learningStateDict[latestLearningState].ProcessingTime / 32;
                    if (newTimeSeconds < 999)
                    {
                        this.ProgressTime = new TimeSpan(0, 0, 0, 0, newTimeSeconds);
                    }
                    else
                    {
                        newTimeSeconds = newTimeSeconds / 1000;
                        if (newTimeSeconds < 60)
                        {
                            this.ProgressTime = new TimeSpan(0, 0, newTimeSeconds);
                        }
                        else
                        {
                            this.ProgressTime = new TimeSpan(0, newTimeSeconds / 60, 0);
                        }
                    }
                }
                // While animations are queued, the head of the queue becomes the displayed stage
                // and its row is pushed to completion. None goes to 99 and then 100; other stages
                // go straight to 100. The method returns before updating the live stage's own bar.
                if (StillImageChangeList.Any())
                {
                    LearningState stillImageLearningState = StillImageChangeList.FirstOrDefault();
                    state = FindTrainingProgressItem(stillImageLearningState);
                    this.CurrentLerningState = stillImageLearningState;
                    if (state != null)
                    {
                        if (state.State == ImageTimerState.None)
                        {
                            state.SetProgressPos(99);
                        }
                        if (state.State != ImageTimerState.Done)
                        {
                            state.SetProgressPos(100);
                        }
                        // The overall figures are left untouched while None is still queued.
                        if (!StillImageChangeList.Any((LearningState stillstate) => stillstate == LearningState.None))
                        {
                            SetProgressTime(latestLearningState, elapsedTime, (long)remainingTimeSpan.TotalMilliseconds);
                        }

                        // The head is removed only once its row reports finished. Otherwise it
                        // stays at the head and is retried on the next tick.
                        if (state.IsFinishTrainingItem)
                        { //if already finish
                            //clear if already in stillimage list
                            StillImageChangeList.Remove(stillImageLearningState);
                        }
                    }
                    return;
                }

                // Normal path: the stage bar is elapsed × 100 / estimate, clamped to 99, and 0
                // when the estimate is 0. For example, 1500 of 6000 gives 25. Done has no row, so
                // only the overall figures update.
                state = FindTrainingProgressItem(latestLearningState);
                if (state != null)
                {
                    this.CurrentLerningState = latestLearningState;
                    long overallProgress = learningStateDict[latestLearningState].ProcessingTime;
                    int newCuurentTime = 0;
                    if (overallProgress != 0)
                    {
                        newCuurentTime = (int)(((elapsedTime * 100L) / overallProgress));
                        if (newCuurentTime > 99)
                        {
                            newCuurentTime = 99;
                        }
                    }
                    state.SetProgressPos(newCuurentTime);
                }
                SetProgressTime(latestLearningState, elapsedTime, (long)remainingTimeSpan.TotalMilliseconds);

            }
        }

        /// <summary>
        /// 割合の計算
        /// </summary>
        /// <param name="currentState"></param>
        /// <param name="elapsedTime"></param>
        /// <param name="nowTimetick"></param>
        private void SetProgressTime(LearningState currentState, long elapsedTime, long nowTimetick)
        {
            if (IsLearningFinish == true)
            {
                return;
            }
            long stateCumulativeTime = learningStateDict[oldLearningState].CumulativeTime;
            double overallProgress = 0;
            double timeRemainingElapsedHour = 0;
            double timeRemainingElapsedMinutes = 0;
            double timeRemainingElapsedSeconds = 0;
            double ElapsedTime = 0;

            if (totalLearningStateTime != 0)
            {
                if (currentState != LearningState.Done || StillImageChangeList.Any())
                {
                    // Integer division before conversion; for example, 30000 × 100 / 120000 gives
                    // 25. Past 99 %, queued animations make the value creep by 0.5 per call up to
                    // 99. Without queued animations it holds at 99. Only Done with an empty queue
                    // reaches 100.
                    overallProgress = (nowTimetick * 100L) / totalLearningStateTime;
                    if (overallProgress > 99)
                    {
                        if (StillImageChangeList.Any())
                        {
                            overallProgress = TrainingProgressValue + 0.5d;
                            overallProgress = overallProgress > 99 ? 99 : overallProgress;
                        }
                        else
                        {
                            overallProgress = 99;
                        }
                    }
                }
                else
                {
                    overallProgress = 100d;
                }

                // Remaining whole seconds. For example, a total of 4000000 with 250000 elapsed
                // gives 3750, which splits into 1 h, 2 min and 30 s and is shown as 01, 02, 30. A
                // negative value falls into the less-than-a-minute text.
                ElapsedTime = (totalLearningStateTime - nowTimetick) / 1000;

                timeRemainingElapsedHour = Math.Floor(ElapsedTime / (60 * 60));
                timeRemainingElapsedMinutes = Math.Floor((ElapsedTime - (60 * 60 * timeRemainingElapsedHour)) / 60);
                timeRemainingElapsedSeconds = Math.Floor(ElapsedTime - (60 * 60 * timeRemainingElapsedHour) - (60 * timeRemainingElapsedMinutes));
            }

            // Assigns only on change, to avoid redundant updates from a worker thread.
            if (TrainingProgressValue != overallProgress)
            {
                this.TrainingProgressValue = overallProgress;
            }

            string remainingTime = string.Empty;
            // Under 61 seconds, or once Done, the text is the less-than-a-minute message. With no
            // total yet, only the None stage shows the calculating message. Other stages get an
            // empty string.
            if (totalLearningStateTime != 0)
            {
                if (ElapsedTime >= 61 && currentState != LearningState.Done)
                {
                    remainingTime = string.Format(Resources.IDS_ModelSetting_Training_RemainingTimeFormatM,
                        timeRemainingElapsedHour.ToString().PadLeft(2, '0'),
                        timeRemainingElapsedMinutes.ToString().PadLeft(2, '0'),
                        timeRemainingElapsedSeconds.ToString().PadLeft(2, '0'));
                }
                else
                {
                    remainingTime = Resources.IDS_ModelSetting_Training_LessThan1Minute;
                }
            }
            else if (currentState == LearningState.None)
            {
                remainingTime = Resources.IDS_ModelSetting_Training_CalcRemainingTime;
            }
            if (!remainingTime.Equals(this.RemainingTime))
            {
                this.RemainingTime = remainingTime;
            }
        }

        /// <summary>
        /// Every 5 s, after the estimates are built, this replaces the progress denominator with
        /// the model's current value. It is not taken under the lock used by the poll handler.
        /// </summary>
        private void SetRemainingTime(object sender, ElapsedEventArgs e)
        {
            if (isInitialLearningStateDict)
            {
                totalLearningStateTime = Model.GetNowlearningRemainingTime();
            }
        }

        /// <summary>
        /// Linear search that returns the first row matching the state, or null when none does, as
        /// for Done.
        /// </summary>
        private TrainingProgressItem FindTrainingProgressItem(LearningState state)
        {
            TrainingProgressItem i = null;
            foreach (var item in ProgressItems)
            {
                if (item.IsLearningState(state))
                {
                    i = item;
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Determines if the command can be invoked
        /// </summary>
        /// <param name="parameter">unused, must be null</param>
        /// <returns>true if the command can close the view, false otherwise</returns>
        public bool CanClose(object parameter)
        {
            return CanCancel(parameter) || IsLearningFinish;
        }

        private void OnClose(object parameter)
        {
            if (IsLearningFinish)
            {
                OnOk(null);
            }
            else
            {
                OnCancel(null);
            }
        }

        /// <summary>
        /// Returns if the cancel learning training is executable
        /// </summary>
        /// <param name="parameter">unused, must be null</param>
        /// <returns>true if the command can close the view, false otherwise</returns>
        public bool CanCancel(object parameter)
        {
            // True only while a run is active and no cancel has been requested yet.
            bool isCancel = false;
            if (opTokenSrc != null)
            {
                isCancel = !opTokenSrc.IsCancelRequested();
            }
            return isCancel;
        }

        /// <summary>
        /// Execute cancel learning training
        /// </summary>
        /// <param name="parameter">unused, must be null</param>
        public async void OnCancel(object parameter)
        {
            // Asks for confirmation first. The run can finish while the dialog is open, which is
            // why opTokenSrc is checked for null again before cancelling.
            bool ret = await ShowCancelDialog();

            if (ret)
            {
                if (opTokenSrc != null)
                {
                    opTokenSrc.Cancel();
                }
                // The event and log clearing happen on every confirmed cancel, even when no run is
                // active any more.
                LogSendManager.TrackEvent("Delete");
                LogSendManager.ClearModelLogInfo();
            }
        }

        /// <summary>
        /// Execute ok
        /// </summary>
        /// <param name="parameter">unused, must be null</param>
        public void OnOk(object parameter)
        {
            // Reports success to the owner. OnLoaded only reports non-OK outcomes, so this is the
            // path by which OK reaches Result.
            Result?.Invoke(MsgResultState.OK, null);
        }

        private void CreateDispImageColection()
        {
            // Each resource is cast with as, so a missing or non-bitmap resource is stored as null
            // rather than throwing.
            this.NoneImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_0") as BitmapImage;
            this.DoneImage = StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_Done") as BitmapImage;

            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_1") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_2") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_3") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_4") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_5") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_6") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_7") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_8") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_9") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_10") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_11") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_12") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_13") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_14") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_15") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_16") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_17") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_18") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_19") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_20") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_21") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_22") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_23") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_24") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_25") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_26") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_27") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_28") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_29") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_30") as BitmapImage);
            CircleRateImagesCollection.Add(StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Image_Status_31") as BitmapImage);

            //lerkningSateProgass表示用
            this.LerningImageDctionary.Add(LearningState.None, StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Learning_Image_1") as BitmapImage);
            // One image per LearningState, including Done, which has no progress row.
            this.LerningImageDctionary.Add(LearningState.CalculateDataSetStat, StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Learning_Image_2") as BitmapImage);
            this.LerningImageDctionary.Add(LearningState.Learning, StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Learning_Image_3") as BitmapImage);
            this.LerningImageDctionary.Add(LearningState.Evaluator, StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Learning_Image_4") as BitmapImage);
            this.LerningImageDctionary.Add(LearningState.Analysis, StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Learning_Image_5") as BitmapImage);
            this.LerningImageDctionary.Add(LearningState.Done, StaticResourceManager.GetStaticResource(StaticResourceType.Image, "Asset_Learning_Image_6") as BitmapImage);
        }
    }
}
