/*
 * Drives the model-accuracy advice panel for the training held in a shared SelectedTrainingItem,
 * rebuilding the panel from scratch each time that item raises PropertyChanged. A rebuild either
 * picks a "no advice" message (no training, an imported model, or a model from an older app
 * version) or reads the advice JSON through ModelAccuracyAdviceModel. In that case it keeps the
 * items that apply to the model, groups up to ten of them by category and records their IDs on the
 * training. For time-series models with several series, a combo box lists the series, and changing
 * it filters the same advice again for the chosen series. Clicks on advice items toggle details,
 * open local help, rate the advice or raise navigation delegates that the host wires up, and each
 * of these sends a tracking event.
 */
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TrProject = SodaGui.Models.Training;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// The constructor only wires commands and empty collections, so no advice is shown until the
    /// selected training item first raises PropertyChanged.
    /// </summary>
    public class ModelAccuracyAdviceViewModel : ViewModelBase
    {
        /// <summary>
        /// ButtonLink values that OnAdviceTabChange maps to one of the five navigation delegates;
        /// any other value does nothing.
        /// </summary>
        private const string BUTTON_OPERATION_SHOW_MODEL = "model_tab";                // モデル詳細を開く
        private const string BUTTON_OPERATION_SHOW_PRECISION = "precision_tab";        // 管理タブを開く
        private const string BUTTON_OPERATION_SHOW_CONTRIBUTION = "contribution_tab";        // 貢献度タブを開く
        private const string BUTTON_OPERATION_COPY_MODEL = "copy_model";               // モデルをコピーする
        private const string BUTTON_OPERATION_PREDICTION = "predict";                  // 予測を開始する

        /// <summary>
        /// Held weakly so this view model does not keep the view alive on its own.
        /// </summary>
        private WeakReference<FrameworkElement> selfView;
        private bool isExistAdvice;
        private string noExistAdviceMessage;
        private bool isDispSeriesCmd;
        /// <summary>
        /// One entry per series key of UsedAdviceDictionary, filled only for time-series models
        /// with more than one series; while it is empty, history is recorded under NO_SERIES_NAME.
        /// </summary>
        private ObservableCollection<ComboBoxItemContext> predSeriesCmbCollection;
        /// <summary>
        /// The record methods index PredSeriesCmbCollection with this value, so it must stay below
        /// the collection count whenever the collection is non-empty.
        /// </summary>
        private int selectedPredSeriesCmbIndex;

        /// 系列なしの系列名
        private readonly string NO_SERIES_NAME = string.Empty;
        /// <summary>
        /// Upper limit on advice items shown across all categories together, not per category.
        /// </summary>
        private readonly int DISPLAY_HINT_COUNT = 10;

        /// 予測精度Advice画面 ViewModel 
        /// 親Frame
        /// 学習履歴情報
        /// ModelAccuracyAdviceView参照
        public ModelAccuracyAdviceViewModel(Frame frame, SelectedTrainingItem selectedTr, WeakReference<FrameworkElement> view) : base(frame)
        {
            this.SelectedTrItem = selectedTr;
            // The panel is rebuilt on every property change of the selected item, whichever
            // property changed.
            this.SelectedTrItem.PropertyChanged += SelectedTrItem_PropertyChanged;
            this.selfView = view;
            this.Model = new ModelAccuracyAdviceModel();
            this.CategoryCollection = new ObservableCollection<AdviceCategory>();
            this.PredSeriesCmbCollection = new ObservableCollection<ComboBoxItemContext>();

            this.DetailOpenCmd = new SimpleCommand(this.OnDetailOpen, null);
            this.AdviceHelpOpenCmd = new SimpleCommand(this.OnAdviceHelpOpen, null);
            // The tab-change and thumbs commands are disabled while select-and-delete mode is on;
            // the detail and help commands have no such guard, and OnAdviceHelpOpen instead uses
            // that click to leave the mode.
            this.AdviceTabChangeCmd = new SimpleCommand(this.OnAdviceTabChange, this.CanChangeTab);
            this.NoExistAdviceMessage = Properties.Resources.IDS_AccuracyAdvice_NoExistMsg_Common;
            this.IsDispSeriesCmd = false;
            this.SeriesCmdChangeCmd = new SimpleCommand(this.OnSeriesCmdChange, null);
            this.ThumbsUpCommand = new SimpleCommand(this.OnThumbsUpClicked, this.CanThumbsUpDownClick);
            this.ThumbsDownCommand = new SimpleCommand(this.OnThumbsDownClicked, this.CanThumbsUpDownClick);
            this.HelpCommand = new SimpleCommand(this.OnHelpClicked, null);
            this.SelectedPredSeriesCmbIndex = 0;
            this.UsedAdviceDictionary = new Dictionary<string, List<AccuracyAdviceItem>>();
        }

        #region プロパティ

        /// Gets or sets Adiveファイル有無フラグ
        public bool IsExistAdvice
        {
            get => this.isExistAdvice;
            private set => this.SetProperty(ref this.isExistAdvice, value, nameof(this.IsExistAdvice));
        }

        /// Gets or sets Adive表示しない誘導文言
        public string NoExistAdviceMessage
        {
            get => this.noExistAdviceMessage;
            private set => this.SetProperty(ref this.noExistAdviceMessage, value, nameof(this.NoExistAdviceMessage));
        }

        /// Gets or sets 系列番号選択コンボ 表示フラグ
        public bool IsDispSeriesCmd
        {
            get => this.isDispSeriesCmd;
            private set => this.SetProperty(ref this.isDispSeriesCmd, value, nameof(this.IsDispSeriesCmd));
        }

        /// Gets or sets 系列番号選択コンボ コレクション
        public ObservableCollection<ComboBoxItemContext> PredSeriesCmbCollection
        {
            get => this.predSeriesCmbCollection;
            private set => this.SetProperty(ref this.predSeriesCmbCollection, value, nameof(this.PredSeriesCmbCollection));
        }

        /// Gets or sets 系列番号選択コンボ 選択項目番号
        public int SelectedPredSeriesCmbIndex
        {
            get => this.selectedPredSeriesCmbIndex;
            set => this.SetProperty(ref this.selectedPredSeriesCmbIndex, value, nameof(this.SelectedPredSeriesCmbIndex));
        }

        /// Gets 予測精度Advice情報Model
        public ModelAccuracyAdviceModel Model { get; private set; }

        /// Gets 編集情報
        public SelectedTrainingItem SelectedTrItem { get; private set; }

        /// Gets Advice項目カテゴリ群
        public ObservableCollection<AdviceCategory> CategoryCollection { get; private set; }

        /// Gets 表示ボタン押下Command
        public ICommand DetailOpenCmd { get; private set; }

        /// Gets Adviceヘルプ押下Command
        public ICommand AdviceHelpOpenCmd { get; private set; }

        /// Gets 表示切替ボタン押下Command
        public ICommand AdviceTabChangeCmd { get; private set; }

        /// Gets 系列番号コンビボックス変更Command
        public ICommand SeriesCmdChangeCmd { get; private set; }

        /// Gets THUMBS UP button click command.
        public ICommand ThumbsUpCommand { get; private set; }

        /// Gets THUMBS DOWN button click command.
        public ICommand ThumbsDownCommand { get; private set; }

        /// Gets ヘルプボタン クリック command.
        public ICommand HelpCommand { get; private set; }

        /// <summary>
        /// Advice lists keyed by series name; PrepareAdviceItem and OnSeriesCmdChange replace the
        /// whole dictionary with the model's result rather than editing it.
        /// </summary>
        public Dictionary<string, List<AccuracyAdviceItem>> UsedAdviceDictionary { get; private set; }

        ///  画面初期化デリゲート
        public Action ShowAccuracyEvent;

        ///  貢献度タブ初期化デリゲート
        public Action ShowContributionEvent;

        ///  モデル詳細初期化デリゲート
        public Action ShowModelDetailEvent;

        ///  モデルをコピーして学習デリゲート
        public Action<TrainingItem> CopyAndCreateNewModelEvent;

        ///  予測開始デリゲート
        public Action StartPredictEvent;

        #endregion プロパティ

        #region 表示Help関連メソッド

        /// 選択結果に更新があった際のイベントを行う
        /// イベント発行元
        /// EventArgs(e)
        private void SelectedTrItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateProperties();
        }

        /// 画面に反映する
        private void UpdateProperties()
        {
            // Trainings whose AppVersion is below this version get the version message instead of
            // advice.
            Version adviceSupportVersion = Version.Parse("3.2.0.0"); // アドバイス機能を有するモデルのアプリバージョン

            try
            {
                // 予測系列番号リストの初期化
                this.PredSeriesCmbCollection.Clear();
                // The series list, index and dictionary are reset first, so any early exit below,
                // including an exception, leaves no series from the previous training.
                this.SelectedPredSeriesCmbIndex = 0;

                // キーは系列番号
                this.UsedAdviceDictionary.Clear();
                // Reset to the general message; the branches below overwrite it only for imported
                // or older models.
                this.NoExistAdviceMessage = Properties.Resources.IDS_AccuracyAdvice_NoExistMsg_Common;

                TrProject trProject = this.SelectedTrItem.SelectedTraining;
                if (trProject is null)
                {
                    this.IsExistAdvice = false;
                }
                else
                {
                    // A non-empty ModelExportID is checked before the version, so an imported
                    // model from an old version shows the import message.
                    if (!string.IsNullOrEmpty(trProject.ModelExportID))
                    {
                        this.NoExistAdviceMessage = Properties.Resources.IDS_AccuracyAdvice_NoExistMsg_Import;
                        this.IsExistAdvice = false;
                    }
                    else if (trProject.AppVersion < adviceSupportVersion)
                    {
                        this.NoExistAdviceMessage = Properties.Resources.IDS_AccuracyAdvice_NoExistMsg_Ver;
                        this.IsExistAdvice = false;
                    }
                    else
                    {
                        // Only this branch reads advice, and it sets IsExistAdvice itself, true or
                        // false depending on whether any applicable advice is found.
                        this.PrepareAdviceItem();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the panel keeps whatever state was set
                // before the failure.
                Logger.Error($@"[Error] ModelAccuracyAdviceUpdateProperties Error='{ex.Message}'");
            }
        }

        #endregion 表示Help関連メソッド

        #region Advice表示関連メソッド

        /// Advice表示用のデータを準備する
        private void PrepareAdviceItem()
        {
            // Reads every advice item from the JSON, keeps those that apply to the selected
            // training (a null series name means no single series is picked), fills in the user's
            // ratio values, then chooses which series list to show.
            this.CategoryCollection.Clear();
            TrProject selectedTr = this.SelectedTrItem.SelectedTraining;

            try
            {
                List<AccuracyAdviceItem> adviceItemList = this.Model.ReadAdviceJson();

                // このAdviceが利用可能であるか（利用中のモデルに対して該当するAdviceであるか）
                this.UsedAdviceDictionary = this.Model.GetUsedAdviceItem(adviceItemList, selectedTr, null);

                // Advice表示に必要なRatio値をUserオブジェクトから取得し、UsedAdviceItemにセットする。
                this.UsedAdviceDictionary = this.Model.SetUserAdviceData(this.UsedAdviceDictionary, selectedTr);

                if (this.UsedAdviceDictionary.Any())
                {
                    // Advice有りに設定
                    this.IsExistAdvice = true;

                    List<AccuracyAdviceItem> designationAdviceList = new List<AccuracyAdviceItem>();
                    // The series combo is used only for time-series prediction with at least two
                    // series keys; a time-series model with one key, and every other type, takes
                    // the else branch.
                    if (selectedTr.PredictionType == PredictionType.TimelinePrediction && 1 < this.UsedAdviceDictionary.Count)
                    {
                        //系列番号有りかつ、系列が1以上の場合は系列番号選択を設定する
                        int number = 0;
                        foreach (KeyValuePair<string, List<AccuracyAdviceItem>> kvp in this.UsedAdviceDictionary)
                        {
                            // Items are numbered in dictionary enumeration order. For example,
                            // keys "A", "B" and "C" become items 0, 1 and 2, and index 0 then
                            // selects the list under "A".
                            ComboBoxItemContext cmd = new ComboBoxItemContext(kvp.Key, number, false);
                            this.PredSeriesCmbCollection.Add(cmd);
                            number++;
                        }

                        this.SelectedPredSeriesCmbIndex = 0; // 先頭の値を設定
                        designationAdviceList = this.UsedAdviceDictionary[this.PredSeriesCmbCollection[this.SelectedPredSeriesCmbIndex].Text];

                        // 系列番号表示
                        this.IsDispSeriesCmd = true;
                    }
                    else
                    {
                        //系列番号なしの場合 もしくはSelectedPredSeriesCmbIndexが0以上であって、系列が1つ以上
                        this.IsDispSeriesCmd = false;
                        // With a single key this yields that series' list.
                        designationAdviceList = this.UsedAdviceDictionary.FirstOrDefault().Value;
                    }

                    // Must run before SetAdviceCollection, which ends by recording displayed IDs
                    // under the series name, so the per-series history entries on the training
                    // exist first.
                    this.prepareAdviceHistoryDics();

                    // Advice情報を表示
                    this.SetAdviceCollection(designationAdviceList, true);
                }
                else
                {
                    //Advice無しに設定
                    this.IsExistAdvice = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error($@"[Error] PrepareAdviceItem Error='{ex.Message}'");
            }
        }

        /// Advice情報を表示
        /// 表示用の有用、無用情報付きのAdviceリスト
        /// 初回表示フラグ
        private void SetAdviceCollection(List<AccuracyAdviceItem> adviceList, bool firstAdviceOpen)
        {
            // Takes the first ten items in list order; each joins the category with the same name
            // or starts a new one, so categories appear in order of first use. For example, items
            // in categories X, Y, X give X with the first and third items and Y with the second.
            this.CategoryCollection.Clear();

            foreach (AccuracyAdviceItem advice in adviceList.Take(this.DISPLAY_HINT_COUNT))
            {
                // Advice項目カテゴリにAdvice情報を追加
                if (this.CategoryCollection.Any(category => category.CategoryName.Equals(advice.AdviceCategoryName)))
                {
                    // 項目カテゴリが既に存在していたら、カテゴリ内のAdvice項目一覧に追加
                    this.CategoryCollection.FirstOrDefault(category => category.CategoryName.Equals(advice.AdviceCategoryName)).AdviceCollection.Add(advice);
                }
                else
                {
                    // 新規作成
                    AdviceCategory newCategory = new AdviceCategory(advice.AdviceCategoryName);
                    newCategory.AdviceCollection.Add(advice);
                    this.CategoryCollection.Add(newCategory);
                }
            }

            // On first display, the first item of the first category is expanded and marked as no
            // longer new; a series change passes false, so nothing opens automatically.
            if (firstAdviceOpen)
            {
                // Adviceを優先順位順に並び替えた先頭のAdviceを展開状態にして表示
                AccuracyAdviceItem firstAdvice = this.CategoryCollection.FirstOrDefault().AdviceCollection.FirstOrDefault();
                if (firstAdvice != null)
                {
                    firstAdvice.IsDetailOpen = true;
                    firstAdvice.IsNewAdvice = false;
                }
            }

            // Every rebuild passes the IDs now on screen for the current series to the training's
            // UpdateDisplayedAdviceIDList.
            this.recordDisplayedAdvices();
        }

        /// 詳細情報展開ボタン押しのアクション
        /// 押されたアドバイス
        private void OnDetailOpen(object parameter)
        {
            // Parameters that are not advice items are ignored.
            AccuracyAdviceItem adviceItem = parameter as AccuracyAdviceItem;
            if (adviceItem != null)
            {
                // Each click flips the detail state and sends exactly one tracking event, built
                // from the open or close format with the item's ID and advice version.
                adviceItem.IsDetailOpen = !adviceItem.IsDetailOpen;

                string iconClickLog = string.Empty;
                if (adviceItem.IsDetailOpen)
                {
                    iconClickLog = string.Format(Properties.Resources.IDS_ModelAccuracyAdvice_AdviceOpenLogFormat, adviceItem.ID, adviceItem.AdviceVersion);

                    // Only opening counts as a click in the per-series history; closing is not
                    // recorded.
                    this.recordClickedAdviceItem(adviceItem);

                    // The ID is added to the global SettingManager list only once. If the ID is
                    // already there, IsNewAdvice is left as it is and the log gets no "New"
                    // prefix.
                    if (adviceItem.IsNewAdvice && !SettingManager.DisplayedHintIdList.Any(id => id == adviceItem.ID))
                    {
                        adviceItem.IsNewAdvice = false;
                        SettingManager.DisplayedHintIdList.Add(adviceItem.ID);
                        iconClickLog = "New" + iconClickLog;
                    }
                }
                else
                {
                    iconClickLog = string.Format(Properties.Resources.IDS_ModelAccuracyAdvice_AdviceCloseLogFormat, adviceItem.ID, adviceItem.AdviceVersion);
                }

                LogSendManager.TrackEvent(iconClickLog);
            }
        }

        /// 詳細情報ヘルプボタンを押した際のアクション
        /// advice item
        private void OnAdviceHelpOpen(object parameter)
        {
            try
            {
                // While select-and-delete mode is on, this click only cancels that mode and opens
                // no help.
                if (this.observableSettingManager.IsSelectAndDelete)
                {
                    LogSendManager.TrackEvent("CancelSelectAndDelete_AdviceHelpOpen");
                    this.observableSettingManager.IsSelectAndDelete = false;
                    return;
                }

                AccuracyAdviceItem adviceItem = parameter as AccuracyAdviceItem;
                if (adviceItem != null)
                {
                    // Every "/cloud_manual/" occurrence is removed and the rest is resolved under
                    // GetTutorialDocPath(false). For example, "/cloud_manual/advice/a.html"
                    // becomes "advice/a.html" under that folder, and Process.Start then opens the
                    // combined path.
                    string removeTarget = "/cloud_manual/";
                    string url = adviceItem.HelpUrl.Replace(removeTarget, "");
                    string path = Path.Combine(FileUtility.GetTutorialDocPath(false), url);
                    Process.Start(path);
                    LogSendManager.TrackEvent("AdviceHelpOpen");
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the path or starting the process is logged, and the
                // click has no further effect.
                Logger.Error($@"[Error] OnAdviceHelpOpen Error='{ex.Message}'");
            }
        }

        /// 詳細情報ボタン押下時画面遷移
        /// 押されたアドバイス情報
        private void OnAdviceTabChange(object parameter)
        {
            // Dispatches by ButtonLink; each delegate is invoked only if the host has set it, but
            // the tracking event is sent either way.
            AccuracyAdviceItem adviceItem = parameter as AccuracyAdviceItem;
            if (adviceItem != null)
            {
                switch (adviceItem.ButtonLink)
                {
                    case BUTTON_OPERATION_SHOW_MODEL:
                        this.ShowModelDetailEvent?.Invoke();
                        LogSendManager.TrackEvent("AdviceTabChange_ModelDetail");
                        break;
                    case BUTTON_OPERATION_SHOW_PRECISION:
                        this.ShowAccuracyEvent?.Invoke();
                        LogSendManager.TrackEvent("AdviceTabChange_PrecisionTab");
                        break;
                    case BUTTON_OPERATION_SHOW_CONTRIBUTION:
                        this.ShowContributionEvent?.Invoke();
                        LogSendManager.TrackEvent("AdviceTabChange_ContributionTab");
                        break;
                    case BUTTON_OPERATION_COPY_MODEL:
                        // The current training is wrapped in a new TrainingItem and handed to the
                        // host as the source of the copy.
                        TrainingItem selTr = new TrainingItem(this.SelectedTrItem.SelectedTraining);
                        this.CopyAndCreateNewModelEvent?.Invoke(selTr);
                        LogSendManager.TrackEvent("AdviceTabChange_CreateCopyNewModel");
                        break;
                    case BUTTON_OPERATION_PREDICTION:
                        this.StartPredictEvent?.Invoke();
                        LogSendManager.TrackEvent("AdviceTabChange_PredictStart");
                        break;
                    // Unknown links are neither dispatched nor logged.
                    default:
                        break;
                }
            }
        }

        /// 表示切替ボタン クリック可否判定
        /// 押されたアドバイス情報
        /// 可否
        private bool CanChangeTab(object parameter)
        {
            // Same rule as CanThumbsUpDownClick: blocked while select-and-delete mode is active.
            return !this.observableSettingManager.IsSelectAndDelete;
        }

        ///  コンボボックス インデックス変更
        /// 未使用
        private void OnSeriesCmdChange(object parameter)
        {
            // Flattens every list currently in the dictionary into one list and filters it again
            // with the selected series name. The result is shown only if it contains that series
            // key; otherwise the previous categories stay on screen.
            try
            {
                TrProject selectedTr = this.SelectedTrItem.SelectedTraining;
                // An out-of-range index makes ElementAtOrDefault return null, which gives the
                // empty series name.
                string seriesName = this.PredSeriesCmbCollection.ElementAtOrDefault(this.SelectedPredSeriesCmbIndex)?.Text ?? string.Empty;

                // UsedAdviceDictionaryを作り直す
                this.UsedAdviceDictionary = this.Model.GetUsedAdviceItem(this.UsedAdviceDictionary.SelectMany(kvp => kvp.Value).ToList(), selectedTr, seriesName);

                // DisplayedAdviceListを取得する
                if (this.UsedAdviceDictionary.TryGetValue(seriesName, out List<AccuracyAdviceItem> adviceList))
                {
                    // Advice情報を表示
                    this.SetAdviceCollection(adviceList, false);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the current display is left unchanged.
                Logger.Error($@"[Error] Advice_OnSeriesCmdChange Error='{ex.Message}'");
            }
        }

        /// 各系列の既表示Advice、Advice評価ボタン履歴の保存先があるか確認し、なければ作成する
        private void prepareAdviceHistoryDics()
        {
            // Ensures the training's displayed-ID and clicked-ID dictionaries both have an entry
            // for every series in the combo, or for NO_SERIES_NAME when the combo is empty. New
            // entries start as empty lists, and existing entries and their history are kept.
            TrProject selectedTr = this.SelectedTrItem.SelectedTraining;
            if (this.PredSeriesCmbCollection.Any())
            {
                foreach (ComboBoxItemContext item in this.PredSeriesCmbCollection)
                {
                    string seriesName = item.Text;

                    if (!selectedTr.DisplayedAdvIDListDic.ContainsKey(seriesName))
                    {
                        selectedTr.DisplayedAdvIDListDic.Add(seriesName, new List<int>());
                    }

                    if (!selectedTr.ClickedAdvIDHistryDic.ContainsKey(seriesName))
                    {
                        selectedTr.ClickedAdvIDHistryDic.Add(seriesName, new List<int>());
                    }
                }
            }
            else
            {
                if (!selectedTr.DisplayedAdvIDListDic.ContainsKey(this.NO_SERIES_NAME))
                {
                    selectedTr.DisplayedAdvIDListDic.Add(this.NO_SERIES_NAME, new List<int>());
                }

                if (!selectedTr.ClickedAdvIDHistryDic.ContainsKey(this.NO_SERIES_NAME))
                {
                    selectedTr.ClickedAdvIDHistryDic.Add(this.NO_SERIES_NAME, new List<int>());
                }
            }
        }

        /// Advice表示履歴を記録する
        private void recordDisplayedAdvices()
        {
            // Collects the IDs of every advice item currently grouped in CategoryCollection, in
            // category then item order, and stores them for the current series on the training.
            TrProject selectedTr = this.SelectedTrItem.SelectedTraining;
            int seriesIndex = this.SelectedPredSeriesCmbIndex;
            // The series name is resolved the same way in recordClickedAdviceItem, so display and
            // click histories use matching keys.
            string seriesName = this.PredSeriesCmbCollection.Any() ? this.PredSeriesCmbCollection[seriesIndex].Text : this.NO_SERIES_NAME;

            List<int> displayedAdviceIdList = new List<int>();

            // 表示中のAdviceIDを整数に変換してDisplayedAdviceListに記入
            foreach (AdviceCategory category in this.CategoryCollection)
            {
                foreach (AccuracyAdviceItem advice in category.AdviceCollection)
                {
                    // IDs are stored as integers; int.Parse throws for an ID that is not a decimal
                    // number, and the catch in PrepareAdviceItem or OnSeriesCmdChange then logs
                    // it.
                    int adviceID = int.Parse(advice.ID);
                    displayedAdviceIdList.Add(adviceID);
                }
            }

            selectedTr.UpdateDisplayedAdviceIDList(seriesName, displayedAdviceIdList);
        }

        /// 参照したAdviceを記録する
        /// 選択したAdviceの情報
        private void recordClickedAdviceItem(AccuracyAdviceItem adviceItem)
        {
            TrProject selectedTr = this.SelectedTrItem.SelectedTraining;
            int seriesIndex = this.SelectedPredSeriesCmbIndex;
            string seriesName = this.PredSeriesCmbCollection.Any() ? this.PredSeriesCmbCollection[seriesIndex].Text : this.NO_SERIES_NAME;
            // Records one click for this ID under the current series through
            // UpdateClickedAdviceIDList.
            int adviceID = int.Parse(adviceItem.ID);

            selectedTr.UpdateClickedAdviceIDList(seriesName, adviceID);
        }

        /// THUMBS UP button clicked.
        /// In parameter.
        private void OnThumbsUpClicked(object parameter)
        {
            // Works as a toggle: a second thumbs-up on an item already rated useful clears the
            // rating to NONE, and NONE or USELESS becomes USEFUL. The item and the training's
            // evaluation record change together, and an event such as "AdviceEvaluate_12_Useful"
            // is sent.
            AccuracyAdviceItem item = parameter as AccuracyAdviceItem;
            if (item is null)
            {
                return;
            }

            if (item.AdviceEvaluation == AdviceEvaluation.USEFUL)
            {
                item.AdviceEvaluation = AdviceEvaluation.NONE;
                this.SelectedTrItem.SelectedTraining.UpdateEvaluatedAdviceDict(item.ID, AdviceEvaluation.NONE);
                LogSendManager.TrackEvent("AdviceEvaluate_" + item.ID + "_None");
            }
            else
            {
                item.AdviceEvaluation = AdviceEvaluation.USEFUL;
                this.SelectedTrItem.SelectedTraining.UpdateEvaluatedAdviceDict(item.ID, AdviceEvaluation.USEFUL);
                LogSendManager.TrackEvent("AdviceEvaluate_" + item.ID + "_Useful");
            }
        }

        /// THUMBS DOWN button clicked.
        /// In parameter.
        private void OnThumbsDownClicked(object parameter)
        {
            // Mirrors OnThumbsUpClicked: USELESS goes back to NONE, and any other state becomes
            // USELESS.
            AccuracyAdviceItem item = parameter as AccuracyAdviceItem;
            if (item is null)
            {
                return;
            }

            if (item.AdviceEvaluation == AdviceEvaluation.USELESS)
            {
                item.AdviceEvaluation = AdviceEvaluation.NONE;
                this.SelectedTrItem.SelectedTraining.UpdateEvaluatedAdviceDict(item.ID, AdviceEvaluation.NONE);
                LogSendManager.TrackEvent("AdviceEvaluate_" + item.ID + "_None");
            }
            else
            {
                item.AdviceEvaluation = AdviceEvaluation.USELESS;
                this.SelectedTrItem.SelectedTraining.UpdateEvaluatedAdviceDict(item.ID, AdviceEvaluation.USELESS);
                LogSendManager.TrackEvent("AdviceEvaluate_" + item.ID + "_Useless");
            }
        }

        /// Determines whether [can thumbs UP down click] [the specified parameter].
        /// The parameter.
        ///   true if [can thumbs UP down click] contains the specified parameter; otherwise, false.
        private bool CanThumbsUpDownClick(object parameter)
        {
            return !this.observableSettingManager.IsSelectAndDelete;
        }

        /// ヘルプボタン クリック.
        /// The parameter.
        private void OnHelpClicked(object parameter)
        {
            // Shows the in-app help with this view model as context, passing true and a default
            // Point.
            CursorUtility.GetCursorPos();
            InAppHelpPresenter.ShowInAppHelp(this, true, default(Point));
        }

        /// 現在選択中の系列名を取得
        ///   <c>true</c> if this instance is able to get current item; otherwise, <c>false</c>.
        private bool GetCurrentSeriesName(out string name)
        {
            // Resolves the selected series' OriginalText. With index 2 of three items it returns
            // true and that item's text; with an empty combo it returns true and "0"; any other
            // case, including index 0 of a non-empty combo, returns false with an empty name.
            name = string.Empty;

            if (selectedPredSeriesCmbIndex > 0 &&
                selectedPredSeriesCmbIndex < PredSeriesCmbCollection.Count)
            {
                name = this.PredSeriesCmbCollection[this.SelectedPredSeriesCmbIndex]?.OriginalText ?? string.Empty;
                return true;
            }
            else if (PredSeriesCmbCollection.Count == 0)
            {
                name = "0";
                return true;
            }

            return false;
        }

        #endregion  Advice表示関連メソッド
    }
}
