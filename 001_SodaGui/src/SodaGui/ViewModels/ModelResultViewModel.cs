/*
 * Drives the model-result page. It builds one view and view model per result tab, decides which
 * tabs appear for the selected training, and exposes commands for prediction, model update, slide
 * creation and favourites. The constructor creates all eight tab contexts once, wires child
 * navigation delegates to ChangeSelectedTab, and then calls UpdateProperties to fill TabItems. Any
 * property change on SelectedTrItem resets the tab scrolls and rebuilds the tab list, hands the
 * training to every tab whose view model implements ITrainingViewModel, and reselects the
 * previously open tab by its label. Work that belongs to the hosting page, such as running a model
 * update or switching models, is raised through events.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.ViewModels.Overlay.License;
using SodaGui.Views;
using SodaGui.Views.Controls;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.License;

using SodaCoreWrapper;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// Tab-specific behaviour is found by testing the type of each TabItemContext's ViewModel,
    /// never by a fixed index, so that behaviour follows a tab wherever it sits in TabItems.
    /// </summary>
    class ModelResultViewModel : ViewModelBase, ITabPageViewModel
    {
        /// <summary>
        /// Feature identifiers passed to HasLicensedPermission in OnPrediction. The first gates
        /// prediction itself. The second is also required when the training was created from a
        /// dataset whose BaseDataset is set.
        /// </summary>
        private const uint PredictionFeatureId = 4u;
        private const uint CreateDatasetFeatureId = 24u;

        /// <summary>
        /// predictionFinishEvent fires when the prediction wizard completes, and modelUpdateEvent
        /// and createSlideEvent come from their commands. The remaining events are forwarded from
        /// child tab view models or from the favourite command.
        /// </summary>
        public event Action predictionFinishEvent;
        public event Action<object> modelUpdateEvent;
        public event Action createSlideEvent;
        public event Action<object, int, int> SelectModelChangeEvent;
        public event Action<bool, ModelListItemType> FavoriteChangeEvent;
        public event Action<TrainingItem> CopyAndCreateNewModelEvent;
        public event Action<Training, string> CreateDetailedInsightEvent;

        /// <summary>
        /// The constructor subscribes to PropertyChanged on the instance it receives, and the same
        /// instance is handed to several child view models.
        /// </summary>
        public SelectedTrainingItem SelectedTrItem { get; set; }

        public ICommand PredictionCmd { get; private set; }
        public ICommand ModelUpdateCmd { get; private set; }
        public ICommand CreateSlideCmd { get; private set; }
        public ICommand ModelFavoriteCmd { get; private set; }
        public ICommand ModelResultPopupNextCmd { get; private set; }

        /// <summary>
        /// Set by CanModelUpdate to the reason the update command is disabled. It is empty when the
        /// command is enabled or when the check returns early.
        /// </summary>
        private string modelUpdateDisableToolTipText;

        public string ModelUpdateDisableToolTipText
        {
            get { return modelUpdateDisableToolTipText; }
            private set { SetProperty(ref modelUpdateDisableToolTipText, value); }
        }

        /// <summary>
        /// Set by CanCreateSlide: empty when a training data file was found, otherwise the
        /// not-found message.
        /// </summary>
        private string createSlideToolTipText;

        public string CreateSlideToolTipText
        {
            get { return createSlideToolTipText; }
            private set { SetProperty(ref createSlideToolTipText, value); }
        }

        private bool hasTraining;

        public bool HasTraining
        {
            get { return hasTraining; }
            set { SetProperty(ref hasTraining, value); }
        }

        private string modelName = string.Empty;

        public string ModelName {
            get { return modelName; }
            set { SetProperty(ref modelName, value); }
        }

        private bool isFavoriteItem;

        public bool IsFavoriteItem{
            get { return isFavoriteItem; }
            set { SetProperty(ref isFavoriteItem, value); }
        }

        /// <summary>
        /// -1 means no tab is selected. UpdateProperties returns to -1 when there is no usable
        /// training.
        /// </summary>
        private int selectedTabIndex = -1;

        public int SelectedTabIndex {
            get { return selectedTabIndex; }
            set
            {
                // This reads the old index before SetProperty runs. ElementAtOrDefault yields null
                // for -1 or for an index past the end, so nothing is reset when no tab was
                // selected. Leaving the summary tab for a different index clears comparison mode
                // on the summaryTab view model.
                ModelSummaryViewModel currentTabModel = TabItems.ElementAtOrDefault(SelectedTabIndex)?.ViewModel as ModelSummaryViewModel;
                if (currentTabModel != null && SelectedTabIndex != value)
                {
                    ModelSummaryViewModel toBeModel = summaryTab.ViewModel as ModelSummaryViewModel;
                    toBeModel.IsReturnCompareTabButtonVisible = false;
                    toBeModel.CompareOrgTraining = null;
                }

                // When the tab being left is the influence tab, comparison mode is cleared on the
                // view model held by influenceTab. Unlike the block above, this check does not
                // compare the old and new index.
                ModelInfluenceDetailViewModel currentInfluenceModel = TabItems.ElementAtOrDefault(SelectedTabIndex)?.ViewModel as ModelInfluenceDetailViewModel;
                if (currentInfluenceModel != null)
                {
                    ModelInfluenceDetailViewModel toBeModel = influenceTab.ViewModel as ModelInfluenceDetailViewModel;
                    toBeModel.IsReturnCompareTabButtonVisible = false;
                    toBeModel.CompareOrgTraining = null;
                }

                // Entering the influence tab records in settings that the influence details have
                // been shown.
                if (TabItems.ElementAtOrDefault(value)?.ViewModel is ModelInfluenceDetailViewModel)
                {
                    SettingManager.HasDispInfluenceDetails = true;
                }

                // The value is stored before the per-tab hooks below, so WillDisplay and the
                // page-view log act on the new selection. Out-of-range values such as -1 are
                // stored, but the hooks are skipped.
                SetProperty(ref selectedTabIndex, value);
                if (0 <= value && value < TabItems.Count)
                {
                    TabItemContext item = TabItems[value];
                    // Each cast yields null for any other view-model type, so only the WillDisplay
                    // of the matching tab runs.
                    ModelAccuracyDetailViewModel accuracyTabVM = item.ViewModel as ModelAccuracyDetailViewModel;
                    if (accuracyTabVM != null)
                    {
                        accuracyTabVM.WillDisplay();
                    }
                    ModelCompareTabViewModel compareVM = item.ViewModel as ModelCompareTabViewModel;
                    if (compareVM != null)
                    {
                        compareVM.WillDisplay();
                    }
                    ModelDataInsightSummaryViewModel dataInsightViewModel = item.ViewModel as ModelDataInsightSummaryViewModel;
                    if (dataInsightViewModel != null)
                    {
                        dataInsightViewModel.WillDisplay();
                    }
                    // ヒントタブを開いたらメッセージを非表示にする
                    if (TabItems[value].ViewModel is ModelAccuracyAdviceViewModel)
                    {
                        SettingManager.IsHintTabShown = true;
                    }
                    // 画面遷移ログ送信
                    LogSendManager.TrackPageView(TabItems[value].LogDispName);
                }
                // This runs on every assignment, including -1 and unchanged values, after the new
                // index is stored.
                InAppHelpPresenter.ShowInAppHelp(this); // ヘルプメッセージ表示
            }
        }

        private bool isDisplayPredictionPopup;

        public bool IsDisplayPredictionPopup
        {
            get { return isDisplayPredictionPopup; }
            set { SetProperty(ref isDisplayPredictionPopup, value); }
        }

        /// <summary>
        /// Read only by OnPredictionPoppupClosed. When true, closing the prediction popup turns on
        /// the hint popup.
        /// </summary>
        public bool IsReservedHintPopup { get; set; }

        private bool isDisplayUseHintPopup;

        public bool IsDisplayUseHintPopup
        {
            get { return isDisplayUseHintPopup; }
            set { SetProperty(ref isDisplayUseHintPopup, value); }
        }

        /// <summary>
        /// The bound list of tabs currently shown, cleared and refilled by UpdateProperties. The
        /// private fields below keep every tab context between rebuilds, so the same views are
        /// added back rather than recreated.
        /// </summary>
        public ObservableCollection<TabItemContext> TabItems { get; set; } = new ObservableCollection<TabItemContext>();
        private TabItemContext summaryTab;
        private TabItemContext accuracyTab;
        private TabItemContext influenceTab;
        private TabItemContext settingDetailTab;
        private TabItemContext dataCombineTab;
        private TabItemContext modelCompareTab;
        private TabItemContext modelAccuracyAdviceTab;
        private TabItemContext modelDataInsightTab;

        /// <summary>
        /// Builds every tab's view and view model up front, whether or not the current training
        /// will show that tab. Several view models receive a WeakReference to their own view. The
        /// page starts from the training already selected, because UpdateProperties runs at the
        /// end.
        /// </summary>
        public ModelResultViewModel(Frame frame, SelectedTrainingItem selectedTr) : base(frame)
        {
            SelectedTrItem = selectedTr;
            SelectedTrItem.PropertyChanged += SelectedTrItem_PropertyChanged;
            this.ModelUpdateDisableToolTipText = string.Empty;

            PredictionCmd = new SimpleCommand(OnPrediction, CanPrediction);
            ModelUpdateCmd = new SimpleCommand(OnModelUpdate, CanModelUpdate);
            CreateSlideCmd = new SimpleCommand(OnCreateSlide, CanCreateSlide);
            ModelFavoriteCmd = new SimpleCommand(OnModelFavorite, CanFavorite);
            // This command has no CanExecute delegate. The four commands above are all disabled
            // while IsSelectAndDelete is set.
            ModelResultPopupNextCmd = new SimpleCommand(OnPredictionPoppupClosed);

            // モデルサマリータブ
            ModelSummaryView modelSummaryView = new ModelSummaryView();
            ModelSummaryViewModel modelSummaryVM = new ModelSummaryViewModel(this.RootFrame, selectedTr, new WeakReference<FrameworkElement>(modelSummaryView));
            modelSummaryVM.SelectModelChangeEvent += SelectModelChange;
            // These lambdas resolve the target tab by view-model type at the moment they fire. If
            // that tab is not in TabItems, for example the influence tab for a training without an
            // analysis result, the call does nothing.
            modelSummaryVM.ShowHintEvent = () => ChangeSelectedTab<ModelAccuracyAdviceViewModel>();
            modelSummaryVM.ShowDetailEvent = () => ChangeSelectedTab<ModelInfluenceDetailViewModel>();
            modelSummaryVM.ShowPrecisionEvent = () => ChangeSelectedTab<ModelAccuracyDetailViewModel>();
            modelSummaryView.DataContext = modelSummaryVM;

            this.summaryTab = new TabItemContext()
            {
                Label = Properties.Resources.IDS_ModelSetting_TabLabel_ModelSummary,
                View = modelSummaryView,
                ViewModel = modelSummaryVM,
                LogDispName = modelSummaryView.Name,
            };

            // モデルの精度詳細タブ
            ModelAccuracyDetailView modelAccuracyDetailView = new ModelAccuracyDetailView();
            ModelAccuracyDetailViewModel modelAccuracyDetailVM = new ModelAccuracyDetailViewModel(this.RootFrame, selectedTr);
            modelAccuracyDetailView.DataContext = modelAccuracyDetailVM;

            this.accuracyTab = new TabItemContext()
            {
                Label = Properties.Resources.IDS_ModelSetting_TabLabel_Accuracy,
                View = modelAccuracyDetailView,
                ViewModel = modelAccuracyDetailVM,
                LogDispName = modelAccuracyDetailView.Name,
            };

            // 項目の影響度の詳細タブ
            ModelInfluenceDetailView modelInfluenceDetailView = new ModelInfluenceDetailView();
            // UpdateProperties replaces this view model with a fresh one, bound to the same view,
            // each time it finds an analysis result.
            ModelInfluenceDetailViewModel modelInfluenceDetailVM = new ModelInfluenceDetailViewModel(this.RootFrame,
                                                new WeakReference<FrameworkElement>(modelInfluenceDetailView));
            modelInfluenceDetailVM.SelectModelChangeEvent += SelectModelChange;
            modelInfluenceDetailView.DataContext = modelInfluenceDetailVM;

            this.influenceTab = new TabItemContext()
            {
                Label = Properties.Resources.IDS_ModelSetting_TabLabel_Influence,
                View = modelInfluenceDetailView,
                ViewModel = modelInfluenceDetailVM,
                LogDispName = modelInfluenceDetailView.Name,
            };

            // モデルの設定詳細タブ;
            ModelSettingDetailView modelSettingDetailView = new ModelSettingDetailView();
            ModelSettingDetailViewModel modelSettingDetailVM = new ModelSettingDetailViewModel(this.RootFrame, selectedTr);
            modelSettingDetailView.DataContext = modelSettingDetailVM;
            modelSettingDetailVM.TargetView = new WeakReference<FrameworkElement>(modelSettingDetailView);

            this.settingDetailTab = new TabItemContext()
            {
                Label = Properties.Resources.IDS_ModelSetting_TabLabel_SettingDetail,
                View = modelSettingDetailView,
                ViewModel = modelSettingDetailVM,
                LogDispName = modelSettingDetailView.Name,
            };

            // データの結合情報のタブ
            ModelDataCombineDetailView modelDataCombineDetailView = new ModelDataCombineDetailView();
            ModelDataCombineDetailViewModel modelDataCombineDetailVM = new ModelDataCombineDetailViewModel(this.RootFrame, new WeakReference<FrameworkElement>(modelDataCombineDetailView));
            modelDataCombineDetailView.DataContext = modelDataCombineDetailVM;

            this.dataCombineTab = new TabItemContext()
            {
                Label = Properties.Resources.IDS_ModelSetting_TabLabel_CombineRelation,
                View = modelDataCombineDetailView,
                ViewModel = modelDataCombineDetailVM,
                LogDispName = modelDataCombineDetailView.Name,
            };

            // モデルの比較タブ
            ModelCompareTabView modelCompareTabView = new ModelCompareTabView();
            ModelCompareTabViewModel modelCompareTabVM = new ModelCompareTabViewModel(this.RootFrame, selectedTr, new WeakReference<FrameworkElement>(modelCompareTabView));
            modelCompareTabView.DataContext = modelCompareTabVM;
            // The summary, influence and comparison view models all forward model switches through
            // SelectModelChange.
            modelCompareTabVM.SelectModelChangeEvent += SelectModelChange;

            this.modelCompareTab = new TabItemContext()
            {
                Label = "モデルの比較",
                View = modelCompareTabView,
                ViewModel = modelCompareTabVM,
                LogDispName = modelCompareTabView.Name,
            };

            // 精度改善のためのヒントタブ
            ModelAccuracyAdviceView modelAccuracyAdviceView = new ModelAccuracyAdviceView();
            ModelAccuracyAdviceViewModel modelAccuracyAdviceVM = new ModelAccuracyAdviceViewModel(RootFrame, selectedTr, new WeakReference<FrameworkElement>(modelAccuracyAdviceView));
            modelAccuracyAdviceView.DataContext = modelAccuracyAdviceVM;

            modelAccuracyAdviceVM.ShowAccuracyEvent = () => ChangeSelectedTab<ModelAccuracyDetailViewModel>();
            modelAccuracyAdviceVM.ShowContributionEvent = () => ChangeSelectedTab<ModelInfluenceDetailViewModel>();
            modelAccuracyAdviceVM.ShowModelDetailEvent = () => ChangeSelectedTab<ModelSettingDetailViewModel>();
            // The forwarding lambda reads the event when it fires, so handlers attached to this
            // class after construction still receive it. StartPredictEvent takes the same path as
            // PredictionCmd, including its license checks.
            modelAccuracyAdviceVM.CopyAndCreateNewModelEvent = (ti) => this.CopyAndCreateNewModelEvent?.Invoke(ti);
            modelAccuracyAdviceVM.StartPredictEvent = () => OnPrediction(null);

            this.modelAccuracyAdviceTab = new TabItemContext()
            {
                Label = Properties.Resources.IDS_ModelSetting_TabLabel_Hint,
                View = modelAccuracyAdviceView,
                ViewModel = modelAccuracyAdviceVM,
                LogDispName = modelAccuracyAdviceView.Name,
            };

            // データ分析タブ
            Views.DataInsight.DataInsightResultSummaryTabView modelDataInsightView = new Views.DataInsight.DataInsightResultSummaryTabView();
            ModelDataInsightSummaryViewModel modelDataInsightVM = new ModelDataInsightSummaryViewModel(RootFrame, selectedTr);
            modelDataInsightView.DataContext = modelDataInsightVM;
            modelDataInsightVM.CreateDetailedInsightEvent = (training, trainingDataPath) => this.CreateDetailedInsightEvent?.Invoke(training, trainingDataPath);
            this.modelDataInsightTab = new TabItemContext()
            {
                Label = Properties.Resources.IDS_ModelSetting_TabLabel_Insight,
                View = modelDataInsightView,
                ViewModel = modelDataInsightVM,
                LogDispName = modelDataInsightView.Name,
            };

            UpdateProperties();
        }

        /// <summary>
        /// Only tabs currently in TabItems are reset. Views that do not implement IScrollable
        /// become null in the Select and are skipped.
        /// </summary>
        public void ResetTabScrolls()
        {
            TabItems.Select(tab => tab.View as IScrollable).ForEachX(view =>
            {
                if (view != null)
                {
                    view.ResetScroll();
                }
            });
        }

        /// <summary>
        /// Comparison with orgTraining is prepared before the switch. The setter clears the
        /// influence view model's CompareOrgTraining only when the tab being left is the influence
        /// tab, so the prepared state survives a switch from any other tab.
        /// </summary>
        public void ChangeInfluenceTabFromCompareTab(Training orgTraining)
        {
            (influenceTab.ViewModel as ModelInfluenceDetailViewModel).PrepareChangeCompareTab(orgTraining);
            ChangeSelectedTab<ModelInfluenceDetailViewModel>();
        }


        /// <summary>
        /// The setter clears the summary comparison state only when leaving the summary tab for a
        /// different index, so the state prepared here survives this switch.
        /// </summary>
        public void ChangeSummaryTabFromCompareTab(Training orgTraining)
        {
            (summaryTab.ViewModel as ModelSummaryViewModel).PrepareChangeCompareTab(orgTraining);
            ChangeSelectedTab<ModelSummaryViewModel>();
        }

        /// <summary>
        /// Rebuilds the visible tab set from the selected training. A missing training or
        /// PredictionType.Unset empties everything and returns. Otherwise the order is summary,
        /// influence (only with an analysis result), accuracy, hint, setting detail, comparison
        /// (only for a model-update model), data combine (only when combining is used) and data
        /// insight. For example, a plain training without an analysis result gives five tabs. A
        /// model-update model with an analysis result that uses data combining gives eight.
        /// </summary>
        private void UpdateProperties()
        {
            Training training = this.SelectedTrItem.SelectedTraining;
            if (training == null || training.PredictionType == PredictionType.Unset)
            {
                this.HasTraining = false;
                this.ModelName = string.Empty;
                this.TabItems.Clear();
                this.SelectedTabIndex = -1;
                this.IsFavoriteItem = false;
                return;
            }
            // The open tab's label is captured before TabItems.Clear so that tab can be reselected
            // even if its index shifts. For instance, accuracy moves from index 1 to 2 once the
            // influence tab is inserted.
            string currentTabLabel = null;
            if (SelectedTabIndex >= 0 && SelectedTabIndex < TabItems.Count)
            {
                currentTabLabel = TabItems[SelectedTabIndex].Label;
            }

            this.HasTraining = true;
            this.ModelName = training.Name;
            this.IsFavoriteItem = training.IsFavorite;

            TabItems.Clear();
            if (training.Core.AnalysisResult == null)
            {
                TabItems.Add(summaryTab);
                TabItems.Add(accuracyTab);
                TabItems.Add(modelAccuracyAdviceTab);
                TabItems.Add(settingDetailTab);
            }
            else
            {
                // 解析結果がある場合は、影響度ダイアログユーザーコントロールを生成
                FrameworkElement influenceView = influenceTab.View;
                // A new influence view model is created for the existing view, and influenceTab is
                // replaced. This makes both the SelectedTabIndex setter and
                // ChangeInfluenceTabFromCompareTab reach the new instance.
                ModelInfluenceDetailViewModel modelInfluenceDetailVM = new ModelInfluenceDetailViewModel(this.RootFrame,
                                                    new WeakReference<FrameworkElement>(influenceView));
                modelInfluenceDetailVM.SelectModelChangeEvent += SelectModelChange;
                influenceView.DataContext = modelInfluenceDetailVM;

                this.influenceTab = new TabItemContext()
                {
                    Label = Properties.Resources.IDS_ModelSetting_TabLabel_Influence,
                    View = influenceView,
                    ViewModel = modelInfluenceDetailVM,
                    LogDispName = influenceView.Name,
                };

                TabItems.Add(summaryTab);
                TabItems.Add(influenceTab);
                TabItems.Add(accuracyTab);
                TabItems.Add(modelAccuracyAdviceTab);
                TabItems.Add(settingDetailTab);
            }

            // モデル更新からの結果表示なら、モデルの比較タブを表示
            if (training.IsModelUpdateModel)
            {
                ModelCompareTabViewModel compareVM = modelCompareTab.ViewModel as ModelCompareTabViewModel;
                compareVM?.SetRelationalTabsIndex(0, 1, 5);

                TabItems.Add(modelCompareTab);
            }

            // データ結合情報タブ
            if (training.IsUseDataCombine)
            {
                TabItems.Add(dataCombineTab);
            }

            // データ分析タブ
            TabItems.Add(modelDataInsightTab);

            // This runs after the final tab set is known, so only tabs now shown receive the new
            // training.
            foreach (TabItemContext item in TabItems)
            {
                if (item.ViewModel is ITrainingViewModel trainingVM)
                {
                    trainingVM.SetTraining(training);
                }
            }

            {
                // The fallback index 0 is the summary tab, which is always added first. It is used
                // after learning, when no tab was open, or when the previous label is absent from
                // the new set. An example of the last case is the comparison tab for a training
                // that is not a model update.
                int editedSelectedIndex = 0;
                if (this.SelectedTrItem.IsAfterLearning)
                {
                    // 学習完了直後のみ、モデルサマリータブを開く
                    editedSelectedIndex = 0;
                }
                else if (currentTabLabel != null)
                {
                    var tab = TabItems.FirstOrDefault(o => o.Label == currentTabLabel);
                    if (tab != null)
                    {
                        int newSelectedIndex = TabItems.IndexOf(tab);
                        if (newSelectedIndex >= 0)
                        {
                            editedSelectedIndex = newSelectedIndex;
                        }
                    }
                }

                // 画面遷移ログの送信を停止し、再開後送信を行う
                LogSendManager.IsStopSendPageView = true;
                this.SelectedTabIndex = editedSelectedIndex;
                // The accuracy and comparison view models are refreshed even when their tab is
                // hidden. The setter already called WillDisplay before this refresh, so it is
                // called again only for the selected tab, to act on the refreshed data.
                if (accuracyTab.ViewModel is ModelAccuracyDetailViewModel accuracyViewModel)
                {
                    accuracyViewModel.UpdateProperties();
                    // The index is at least 0 and the data insight tab is always added, so
                    // TabItems is never empty here and the indexing stays in range.
                    if (TabItems[this.SelectedTabIndex].ViewModel == accuracyViewModel)
                    {
                        accuracyViewModel.WillDisplay();
                    }
                }

                if (modelCompareTab.ViewModel is ModelCompareTabViewModel modelCompareViewModel)
                {
                    modelCompareViewModel.UpdateProperties();
                    if (TabItems[this.SelectedTabIndex].ViewModel == modelCompareViewModel)
                    {
                        modelCompareViewModel.WillDisplay();
                    }
                }

                // The return values are unused. Evaluating the commands' CanExecute delegates also
                // sets the two disabled-reason tooltip texts for the new training.
                this.ModelUpdateCmd.CanExecute(null);
                this.CreateSlideCmd.CanExecute(null);
            }
        }

        /// <summary>
        /// Any property change on SelectedTrItem causes a full rebuild, not only a change of the
        /// selected training. Scrolls are reset first on the tabs still listed from before.
        /// </summary>
        private void SelectedTrItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // 画面遷移ログの送信を停止し、再開後送信を行う
            LogSendManager.IsStopSendPageView = true;
            ResetTabScrolls();
            this.UpdateProperties();
        }

        /// <summary>
        /// Two checks run in order: the prediction license, then the dataset license for trainings
        /// created from a dataset. A missing UsedFeatureInfo counts as unlicensed in both. Either
        /// failure shows a centred modal license error and stops. Otherwise the wizard opens
        /// stretched over the page, and its CompleteEvent is relayed as predictionFinishEvent. The
        /// parameter is unused, which is why the hint tab can call this with null.
        /// </summary>
        private void OnPrediction(object parameter)
        {
            LogSendManager.TrackEvent("PredictionStart");
            Training training;
            if (SettingManager.UsedFeatureInfo == null || !SettingManager.UsedFeatureInfo.HasLicensedPermission(PredictionFeatureId)) // ライセンス外
            {
                OverlayViewModel.Instance.ShowOverlay(
                        new LicenseErrorMsgView(),
                        new LicenseErrorMsgViewModel() { Text = Properties.Resources.IDS_LicenseError_NoExecutePrediction },
                        VerticalAlignment.Center,
                        HorizontalAlignment.Center,
                        isModal: true);
            }
            else if ((training = this.SelectedTrItem.SelectedTraining).IsCreateFromDataset && training.BaseDataset != null &&
                        (SettingManager.UsedFeatureInfo == null || !SettingManager.UsedFeatureInfo.HasLicensedPermission(CreateDatasetFeatureId))) // データセットから作ったモデルの時はデータセット作成可能なライセンスが必要
            {
                OverlayViewModel.Instance.ShowOverlay(
                        new LicenseErrorMsgView(),
                        new LicenseErrorMsgViewModel() { Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateDataset },
                        VerticalAlignment.Center,
                        HorizontalAlignment.Center,
                        isModal: true);
            }
            else
            {
                PredictionWizardView dialog = new PredictionWizardView();
                PredictionWizardViewModel vm = new PredictionWizardViewModel(training);
                vm.CompleteEvent += () =>
                {
                    if (this.predictionFinishEvent != null)
                    {
                        predictionFinishEvent();
                    }
                };

                OverlayViewModel.Instance.ShowOverlay(
                                        dialog,
                                        vm,
                                        VerticalAlignment.Stretch,
                                        HorizontalAlignment.Stretch);
            }
        }

        private bool CanPrediction(object perameter)
        {
            // The command is disabled while observableSettingManager reports IsSelectAndDelete.
            return !this.observableSettingManager.IsSelectAndDelete;
        }

        private void OnModelUpdate(object parameter)
        {
            // Raised with a null argument rather than the selected training.
            this.modelUpdateEvent?.Invoke(null);
        }

        /// <summary>
        /// Clears the tooltip first so a previous reason does not remain. With a training present
        /// and no select-and-delete active, the first matching reason wins: timeline prediction,
        /// data combine, dataset origin, then missing source file. For example, a timeline model
        /// whose data file is also missing reports only the timeline text.
        /// </summary>
        private bool CanModelUpdate(object parameter)
        {
            bool enable = true;
            this.ModelUpdateDisableToolTipText = string.Empty;
            Training training = this.SelectedTrItem.SelectedTraining;
            if (training == null)
            {
                return false;
            }
            if (this.observableSettingManager.IsSelectAndDelete)
            {
                return false;
            }

            // For a model-update model using RangePickingEvalData, the file to check is the
            // combined output under the training folder. Otherwise it is OriginalTrainingDataPath,
            // falling back to TrainingDataPath when that is null or empty.
            string originalDataPath = string.Empty;
            if (training.IsModelUpdateModel && (training.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData))
            {
                originalDataPath = Path.Combine(training.TrainingPath, FileUtility.GetExportModelUpdateAllPath(), Properties.Resources.IDS_ModelUpdate_AllOutputFileName);
            }
            else
            {
                originalDataPath = string.IsNullOrEmpty(training.OriginalTrainingDataPath) ? training.TrainingDataPath : training.OriginalTrainingDataPath;
            }

            if (training.PredictionType == PredictionType.TimelinePrediction)
            {
                enable = false;
                this.ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableText_Timeline;
            }
            else if (training.IsUseDataCombine)
            {
                enable = false;
                this.ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableText_DataCombine;
            }
            else if (training.IsCreateFromDataset)
            {
                enable = false;
                this.ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableText_Dataset;
            }
            else if (!FileUtility.ExistsFile(originalDataPath))
            {
                enable = false;
                this.ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableText_NotFoundData;
            }

            return enable;
        }

        private void OnCreateSlide(object parameter)
        {
            this.createSlideEvent?.Invoke();
        }

        /// <summary>
        /// Enabled only when TrainingData.csv or TrainingData.tsv exists directly under
        /// TrainingPath. The loop stops at the first hit, so a folder holding only TrainingData.tsv
        /// passes on the second pass.
        /// </summary>
        private bool CanCreateSlide(object perameter)
        {
            if (this.observableSettingManager.IsSelectAndDelete)
            {
                return false;
            }
            Training training = this.SelectedTrItem.SelectedTraining;
            if (training == null)
            {
                return false;
            }

            bool enable = false;
            string[] arrayExt = { ".csv", ".tsv" };
            foreach (string ext in arrayExt)
            {
                string fileName = string.Format(@"{0}{1}", "TrainingData", ext);
                enable = FileUtility.ExistsFile(Path.Combine(training.TrainingPath, fileName));
                if (enable == true)
                {
                    break;
                }
            }

            this.CreateSlideToolTipText = enable ? "" : Properties.Resources.IDS_CreateSlideDisableText_NotFoundData;

            return enable;
        }

        /// <summary>
        /// Shared handler for the summary, influence and comparison tab view models. It forwards
        /// their arguments unchanged.
        /// </summary>
        private void SelectModelChange(object obj, int tabIndex, int fromTabIndex)
        {
            if (SelectModelChangeEvent != null)
            {
                SelectModelChangeEvent(obj, tabIndex, fromTabIndex);
            }
        }

        // モデルお気に入り操作
        private void OnModelFavorite(object parameter)
        {
            // Sends the current IsFavoriteItem value along with ModelListItemType.Training. This
            // class does not change the flag itself; UpdateProperties reloads it from
            // training.IsFavorite.
            this.FavoriteChangeEvent?.Invoke(this.IsFavoriteItem, ModelListItemType.Training);
        }

        private bool CanFavorite(object parameter)
        {
            return !observableSettingManager.IsSelectAndDelete;
        }

        private void OnPredictionPoppupClosed(object parameter)
        {
            // Only switches the hint popup on, and IsReservedHintPopup keeps its value.
            if (IsReservedHintPopup)
            {
                IsDisplayUseHintPopup = true;
            }
        }


        /// <summary>
        /// Selects the first tab whose view model is of type T, so the result follows the current
        /// tab order. If no such tab is shown, the selection stays unchanged. Otherwise assigning
        /// SelectedTabIndex runs all of its leave and enter hooks.
        /// </summary>
        public void ChangeSelectedTab<T>()
            where T : PageNavigateBase
        {
            var tab = TabItems.FirstOrDefault(item => item.ViewModel is T);
            if (tab != null)
            {
                int tabIndex = TabItems.IndexOf(tab);
                SelectedTabIndex = tabIndex;
            }
        }
    }
}
