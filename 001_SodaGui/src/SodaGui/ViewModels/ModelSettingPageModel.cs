/*
 * Page view model that keeps three lists (training models, datasets and data insights), the sort
 * order chosen for each and the popups and commands shown over them. Each list has a second Bkp
 * collection, and the sort orders are read from and written to SettingManager rather than stored
 * here. The constructor builds the lists and commands, then creates a result view for each list
 * kind, giving each view model a shared selected-item object and subscribing to its events.
 * Changes on observableSettingManager are relayed through SettingChanged so bindings to same-named
 * properties here refresh.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views;
using SodaGui.Views.Popup;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SodaCoreWrapper;
using SodaGui.ViewModels.Bases;
using System.Diagnostics.Contracts;
using System.Windows.Threading;
using Newtonsoft.Json;

namespace SodaGui.ViewModels
{
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        private const int modelAsyncCount = 11;

        private ModelResultView modelResultView;
        /// <summary>
        /// Backing field of TrainingModelItemList; since it is public, code that writes it directly
        /// skips the property setter and its SetProperty call, so bindings to TrainingModelItemList
        /// are not told of the new list.
        /// </summary>
        public ObservableCollection<ModelListItem> trainingModelItemList;
        private ObservableCollection<ComboBoxItemContext> evaluationTypeItems;
        private bool lockEvaluationTypeItems;
        private bool hasModelLearnedItem;
        private bool isDisplayModelListPopup;
        private bool isShowManualPopup;
        private bool isLoadingMetaData;
        protected OperationTokenSource modelAddOpTokenSrc = null;
        private string evaluationOutputText;
        private bool isOutputEvalPredWithReasonVisible;
        private bool isOutputDataCombineDataVisible;

        private ObservableCollection<ModelListItem> dataSetItemList;
        private bool hasDatasetLearnedItem;
        private DatasetResultView datasetResultView;
        private ObservableCollection<ComboBoxItemContext> datasetOrderItems;
        private string modelUpdateDisableToolTipText;
        private bool isShowDatasetPopup;

        private bool isShowInsightPopup;
        private bool isFavoriteMode;
        private bool isShowAnyPopupOnLoad = false;

        private DataInsightResultView dataInsightResultView;
        private ObservableCollection<ComboBoxItemContext> dataInsightOrderItems;
        private bool hasDataInsightLearnedItem;

        public ObservableCollection<ComboBoxItemContext> DataInsightOrderItems
        {
            get { return dataInsightOrderItems; }
            set { SetProperty(ref dataInsightOrderItems, value); }
        }

        /// <summary>
        /// Has no backing field: the value lives in SettingManager.DataInsightListOrder, so the
        /// chosen order is shared with any other reader of that setting. The setter raises the
        /// notification itself, and does so even when the new value equals the old one.
        /// </summary>
        public EvaluationType SelectedDataInsightOrder
        {
            get
            {
                return SettingManager.DataInsightListOrder;
            }
            set
            {
                SettingManager.DataInsightListOrder = value;
                NotifyPropertyChanged(nameof(SelectedDataInsightOrder));
            }
        }

        /// <summary>
        /// Plain auto-property, so replacing this collection raises no change notification.
        /// </summary>
        private ObservableCollection<ModelListItem> BkpDataInsightItemList
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike TrainingModelItemList and DataSetItemList, this auto-property has a public setter
        /// that does not call SetProperty, so assigning a new collection does not refresh bindings;
        /// only changes inside the current collection are observed.
        /// </summary>
        public ObservableCollection<ModelListItem> DataInsightItemList
        {
            get;
            set;
        }

        /// <summary>
        /// Subscribed to observableSettingManager.PropertyChanged in the constructor. PropertyName
        /// must be non-null here, because Equals is called on it directly.
        /// </summary>
        private void SettingChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsSelectAndDelete")) // 削除モード変更
            {
                UpdateCheckStatus();
                // The bool returned by CanExecute is not used here; the call is made only for what
                // CanModelUpdate does while it is evaluated.
                ModelUpdateCmd.CanExecute(null);
                NotifyPropertyChanged(nameof(IsFavoriteCheckEnable));
            }
            // Every setting change, including IsSelectAndDelete, is re-raised under the same name,
            // so a binding to a property of this page model with that name re-reads it.
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// All commands below are assigned once in the constructor and have private setters.
        /// </summary>
        public ICommand ActiveModelCmd { get; private set; }
        public ICommand NewModelCmd { get; private set; }
        public ICommand SelectEvaluationTypeCmd { get; private set; }
        public ICommand SelectDatasetOrderCmd { get; private set; }
        public ICommand CopyNewModelCmd { get; private set; }
        public ICommand CreateDatasetCmd { get; private set; }
        public ICommand CreateDataInsightCmd { get; private set; }
        public ICommand DispModelFolderPathCmd { get; private set; }
        public ICommand EditCmd { get; private set; }
        public ICommand DeleteCmd { get; private set; }
        public ICommand OutputEvaluationPredictFile { get; private set; }
        public ICommand OutputEvaluationPredictFileWithReasonCmd { get; private set; }
        public ICommand LostFocusCmd { get; private set; }
        public ICommand ProjectNameLostFocusCmd { get; private set; }
        public ICommand FolderClickCmd { get; private set; }
        public ICommand DropCommand { get; private set; }
        public ICommand CreateNewFolderCommand { get; private set; }
        public ICommand PredictionHistroryCmd { get; private set; }
        public ICommand ModelListPopupNextCmd { get; private set; }
        public ICommand PredictionPopupEndCmd { get; private set; }
        public ICommand ItemMouseMoveCmd { get; private set; }
        public ICommand ItemMouseButtonDownCmd { get; private set; }
        public ICommand ItemMouseButtonUpCmd { get; private set; }
        public ICommand ItemMouseLeaveCmd { get; private set; }
        public ICommand FolderEditCmd { get; private set; }
        public ICommand FolderDeleteCmd { get; private set; }
        public ICommand CombindingDataSaveCmd { get; private set; }
        public ICommand ManulPopupOkCmd { get; private set; }
        public ICommand DeleteModeChangeCmd { get; private set; }
        public ICommand SelectDeleteTargetCmd { get; private set; }
        public ICommand ModelImportCmd { get; private set; }
        public ICommand ModelExportCmd { get; private set; }
        /// <summary>
        /// Typed as the concrete SimpleCommand, unlike the other commands, and SettingChanged calls
        /// its CanExecute directly.
        /// </summary>
        public SimpleCommand ModelUpdateCmd { get; private set; }

        public ICommand DatasetSameProcessStepUseCmd { get; private set; }
        public ICommand CopyDatasetCmd { get; private set; }
        public ICommand ExportDatasetCmd { get; private set; }
        public ICommand OutputCreatedDatasetCmd { get; private set; }
        public ICommand DatasetImportCmd { get; private set; }
        public ICommand DatasetHelpPopupCmd { get; private set; }
        public ICommand InsightContextMenuCmd { get; private set; }
        public ICommand DataInsightImportCmd { get; private set; }
        public ICommand DataInsightExportCmd { get; private set; }
        public ICommand SelectDataInsightOrderCmd { get; private set; }
        public ICommand InsightPopupOkCommand { get; private set; }

        public ICommand FavoriteCmd { get; private set; }

        public ICommand DeleteSelectItemsCmd { get; private set; }

        /// <summary>
        /// Only this class can set the tooltip text; the setter goes through SetProperty so the
        /// bound tooltip updates.
        /// </summary>
        public string ModelUpdateDisableToolTipText
        {
            get
            {
                return modelUpdateDisableToolTipText;
            }
            private set
            {
                SetProperty(ref modelUpdateDisableToolTipText, value);
            }
        }

        public ObservableCollection<ComboBoxItemContext> EvaluationTypeItems
        {
            get { return evaluationTypeItems; }
            set { SetProperty(ref evaluationTypeItems, value); }
        }
        public ObservableCollection<ComboBoxItemContext> DatasetOrderItems
        {
            get { return datasetOrderItems; }
            set { SetProperty(ref datasetOrderItems, value); }
        }

        public ModelResultView ModelResultView
        {
            get { return modelResultView; }
            set { SetProperty(ref modelResultView, value); }
        }

        /// <summary>
        /// Reads the view model out of ModelResultView.DataContext with an as cast, so it is null
        /// if the DataContext is of another type, and reading it throws if ModelResultView is null.
        /// The constructor sets both before returning.
        /// </summary>
        internal ModelResultViewModel ModelResultViewModel
        {
            get
            {
                return ModelResultView.DataContext as ModelResultViewModel;
            }
        }

        public DatasetResultView DatasetResultView
        {
            get { return datasetResultView; }
            set { SetProperty(ref datasetResultView, value); }
        }

        public DataInsightResultView DataInsightResultView
        {
            get { return dataInsightResultView; }
            set { SetProperty(ref dataInsightResultView, value); }
        }

        public ObservableCollection<ModelListItem> TrainingModelItemList
        {
            get { return trainingModelItemList; }
            set { SetProperty(ref trainingModelItemList, value); }
        }

        /// <summary>
        /// Created empty in the constructor and kept beside TrainingModelItemList; the private
        /// setter means only this class can swap the instance.
        /// </summary>
        public ObservableCollection<ModelListItem> BkpTrainingModelItemList
        {
            get;
            private set;
        }
        public ObservableCollection<ModelListItem> DataSetItemList
        {
            get { return dataSetItemList; }
            set { SetProperty(ref dataSetItemList, value); }
        }
        public ObservableCollection<ModelListItem> BkpDataSetItemList
        {
            get;
            private set;
        }
        public bool IsShowManualPopup
        {
            get { return isShowManualPopup; }
            set { SetProperty(ref isShowManualPopup, value); }
        }

        public bool IsShowDatasetPopup
        {
            get { return isShowDatasetPopup; }
            set { SetProperty(ref isShowDatasetPopup, value); }
        }

        public bool IsShowInsightPopup
        {
            get { return isShowInsightPopup; }
            set { SetProperty(ref isShowInsightPopup, value); }
        }

        /// <summary>
        /// Same pattern as SelectedDataInsightOrder but backed by SettingManager.ModelListOrder.
        /// The notification uses a string literal, so renaming this property also needs that string
        /// changed.
        /// </summary>
        public EvaluationType EvaluationType
        {
            get
            {
                return SettingManager.ModelListOrder;
            }
            set
            {
                SettingManager.ModelListOrder = value;
                NotifyPropertyChanged("EvaluationType");
            }
        }

        /// <summary>
        /// Backed by SettingManager.DatasetListOrder; like the other order properties it notifies
        /// on every set.
        /// </summary>
        public EvaluationType SelectedDatasetOrder
        {
            get
            {
                return SettingManager.DatasetListOrder;
            }
            set
            {
                SettingManager.DatasetListOrder = value;
                NotifyPropertyChanged(nameof(SelectedDatasetOrder));
            }
        }


        public bool HasModelLearnedItem
        {
            get { return hasModelLearnedItem; }
            private set { SetProperty(ref hasModelLearnedItem, value); }
        }

        public bool HasDatasetLearnedItem
        {
            get { return hasDatasetLearnedItem; }
            private set { SetProperty(ref hasDatasetLearnedItem, value); }
        }

        public bool HasDataInsightLearnedItem
        {
            get { return hasDataInsightLearnedItem; }
            private set { SetProperty(ref hasDataInsightLearnedItem, value); }
        }


        public bool IsDisplayModelListPopup
        {
            get { return isDisplayModelListPopup; }
            set { SetProperty(ref isDisplayModelListPopup, value); }
        }

        public string EvaluationOutputText
        {
            get { return evaluationOutputText; }
            set { SetProperty(ref evaluationOutputText, value); }
        }

        /// <summary>
        /// Computed on each read and never stored, so the combo box only re-enables when something
        /// raises a change notification for this property name.
        /// </summary>
        public bool IsEnabledEvaluationType
        {
            get
            {
                return GetAllLearnedItem(ModelListItemType.Training).Any(); //Learned項目が1つでもあればSelect有効
            }
        }

        /// <summary>
        /// Same check as IsEnabledEvaluationType, applied to the dataset list.
        /// </summary>
        public bool IsEnabledDatasetOrder
        {
            get
            {
                return GetAllLearnedItem(ModelListItemType.Dataset).Any(); //Learned項目が1つでもあればSelect有効
            }
        }

        /// <summary>
        /// Same check, applied to the data insight list.
        /// </summary>
        public bool IsEnabledDataInsightOrder
        {
            get
            {
                return GetAllLearnedItem(ModelListItemType.DataInsight).Any(); //Learned項目が1つでもあればSelect有効
            }
        }

        /// <summary>
        /// The constructor passes this one instance to ModelResultViewModel, so the page and the
        /// result view refer to the same object; the private setter keeps outside code from
        /// replacing it.
        /// </summary>
        public SelectedTrainingItem SelectedTrItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Passed to DatasetResultViewModel in the constructor, so both hold the same instance.
        /// </summary>
        public SelectedDatasetItem SelectedDatasetItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Passed to DataInsightResultViewModel in the constructor, so both hold the same instance.
        /// </summary>
        public SelectedDatainsightItem SelectedDataInsightItem
        {
            get;
            private set;
        }
        protected ModelSettingModel Model { get; private set; }
        public Dictionary<string, string> UpdateInfoDic { get; private set; }

        /// <summary>
        /// Step order matters: the three selected-item objects and TrainingModelItemList must exist
        /// before the result view models are built, because those objects are passed into their
        /// constructors.
        /// </summary>
        public ModelSettingPageModel(Frame frame) : base(frame)
        {
            this.Model = new ModelSettingModel();
            // The field already defaults to false; setting it through the property also raises the
            // change notification.
            IsOutputEvalPredWithReasonVisible = false;
            this.SelectedDataInsightItem = new SelectedDatainsightItem();
            this.SelectedDatasetItem = new SelectedDatasetItem();
            this.SelectedTrItem = new SelectedTrainingItem();
            // The page starts on the training model list.
            CurrentModelListType = ModelListItemType.Training;
            TrainingModelItemList = new ObservableCollection<ModelListItem>();
            DataSetItemList = new ObservableCollection<ModelListItem>();
            // Assigned through the auto-property, which raises no notification; this happens
            // before any binding could read it.
            DataInsightItemList = new ObservableCollection<ModelListItem>();
            BkpTrainingModelItemList = new ObservableCollection<ModelListItem>();
            BkpDataSetItemList = new ObservableCollection<ModelListItem>();
            BkpDataInsightItemList = new ObservableCollection<ModelListItem>();
            // Each command wraps an On... handler; where a second delegate is given it decides
            // whether the command can run, otherwise the command has no such check.
            this.ActiveModelCmd = new SimpleCommand(OnSelectModel);
            this.SelectEvaluationTypeCmd = new SimpleCommand(OnSelectEvaluationType);
            this.SelectDatasetOrderCmd = new SimpleCommand(OnSelectDatasetOrder);
            this.SelectDataInsightOrderCmd = new SimpleCommand(OnSelectDataInsightOrder);
            this.EditCmd = new SimpleCommand(OnEdit);
            this.DeleteCmd = new SimpleCommand(OnDelete);
            this.OutputEvaluationPredictFile = new SimpleCommand(OnOutputEvaluationPredictFile, CanOutputEvaluationPredictFilel);
            this.OutputEvaluationPredictFileWithReasonCmd = new SimpleCommand(OnOutputEvaluationPredictFileWithReason, CanOutputEvaluationPredictFileWithReason);
            this.NewModelCmd = new SimpleCommand(OnNewModel);
            this.CopyNewModelCmd = new SimpleCommand(OnCopyNewModel, CanCopyNewModel);
            this.CreateDatasetCmd = new SimpleCommand(OnCreateDataset);
            this.CreateDataInsightCmd = new SimpleCommand(OnCreateDataInsight);

            this.DispModelFolderPathCmd = new SimpleCommand(OnDispModelFolder);
            this.LostFocusCmd = new SimpleCommand(OnLostFocus);
            this.ProjectNameLostFocusCmd = new SimpleCommand(OnProjectNameLostFocus);

            this.ModelDatasetChangeCmd = new SimpleCommand(OnModelDatasetChange);
            this.FolderClickCmd = new SimpleCommand(OnFolderClick);
            this.DropCommand = new SimpleCommand(OnDrop);
            this.CreateNewFolderCommand = new SimpleCommand(OnNewFolder, CanCreateNewFolder);
            this.PredictionHistroryCmd = new SimpleCommand(OnPredictionHistory, CanDispPdredictionHistrory);
            this.ModelListPopupNextCmd = new SimpleCommand(OnModelListPopupNext);
            this.PredictionPopupEndCmd = new SimpleCommand(OnPredictionPopupEnd);
            this.ItemMouseMoveCmd = new SimpleCommand(OnItemMouseMove);
            this.ItemMouseLeaveCmd = new SimpleCommand(OnItemMouseLeave);
            this.ItemMouseButtonDownCmd = new SimpleCommand(OnItemMouseButtonDown);
            this.ItemMouseButtonUpCmd = new SimpleCommand(OnItemMouseButtonUp);
            this.FolderEditCmd = new SimpleCommand(OnEditProject);
            this.FolderDeleteCmd = new SimpleCommand(OnDeleteProject);
            this.CombindingDataSaveCmd = new SimpleCommand(OnCombindingDataSave, CanCombindingDataSave);
            this.ModelExportCmd = new SimpleCommand(OnModelExport);
            this.ModelImportCmd = new SimpleCommand(OnModelImport);
            this.ModelUpdateCmd = new SimpleCommand(OnModelUpdate, CanModelUpdate);
            this.ManulPopupOkCmd = new SimpleCommand(OnManulPopupOk);

            this.DatasetSameProcessStepUseCmd = new SimpleCommand(OnDatasetSameProcessStepUse, CanDatasetSameProcessStepUse);
            this.CopyDatasetCmd = new SimpleCommand(OnCopyDataset, CanCopyDataset);
            this.ExportDatasetCmd = new SimpleCommand(OnExportDataset);
            this.OutputCreatedDatasetCmd = new SimpleCommand(OnOutputCreatedDataset, CanOutputCreatedDataset);
            this.DatasetImportCmd = new SimpleCommand(OnImportDataset);
            this.DatasetHelpPopupCmd = new SimpleCommand(OnDatasetHelpPopup);
            // The field already defaults to false, so the setter sees no change:
            // ChangeFavoriteMode is not called and only SetProperty runs.
            this.IsFavoriteMode = false;
            this.FavoriteCmd = new SimpleCommand(OnFavorite);
            this.DeleteModeChangeCmd = new SimpleCommand(OnSelectAndDeleteModeChanged);
            this.SelectDeleteTargetCmd = new SimpleCommand(OnSelectDeleteTarget);
            this.DeleteSelectItemsCmd = new SimpleCommand(OnDeleteSelectItems, CanDeleteSelectItemsChanged);
            this.DataInsightImportCmd = new SimpleCommand(OnImportDataInsight);
            this.DataInsightExportCmd = new SimpleCommand(OnExportDataInsight);
            this.InsightContextMenuCmd = new SimpleCommand(OnContextMenuOpened);
            this.InsightPopupOkCommand = new SimpleCommand(OnInsightPopupOk);

            // From here on, every setting change flows through SettingChanged.
            this.observableSettingManager.PropertyChanged += SettingChanged;

            //ModelResultView作成
            ModelResultView modelResultView = new ModelResultView();
            // The result view model is built on RootFrame from the base class and on the
            // SelectedTrItem created above.
            var modelResultViewModel = new ModelResultViewModel(RootFrame, SelectedTrItem); ;
            modelResultViewModel.predictionFinishEvent += PredictionFinishEvent;
            // modelUpdateEvent runs the same OnModelUpdate handler as ModelUpdateCmd, so an update
            // can start from the result view as well as from the page.
            modelResultViewModel.modelUpdateEvent += OnModelUpdate;
            modelResultViewModel.createSlideEvent += OnCreateSlide;
            modelResultViewModel.SelectModelChangeEvent += SelectModelChangeEventFromTab;
            modelResultViewModel.FavoriteChangeEvent += SelectedFavoriteChangeEvent;
            modelResultViewModel.CopyAndCreateNewModelEvent += OnCopyAndCreateNewModel;
            modelResultViewModel.CreateDetailedInsightEvent += OnCreateInsightFromModel;
            // Handlers are attached before the view model is set as the view's DataContext and
            // before the view is published through ModelResultView.
            modelResultView.DataContext = modelResultViewModel;
            ModelResultView = modelResultView;

            //DatasetResultView作成
            DatasetResultView datasetResultView = new DatasetResultView();
            // Receives the TrainingModelItemList instance that exists now; if the page later
            // assigns a new list through the setter, this view model keeps the old one.
            DatasetResultViewModel datasetView = new DatasetResultViewModel(RootFrame, SelectedDatasetItem, TrainingModelItemList);
            datasetResultView.DataContext = datasetView;
            datasetView.createDatasetModelEvent += OnCreateDatasetModel;
            datasetView.selectModelChangeEvent += SelectModelChangeEventFromDataset;
            // FavoriteChangeEvent from this view model goes to the same
            // SelectedFavoriteChangeEvent handler the model result view uses.
            datasetView.FavoriteChangeEvent += SelectedFavoriteChangeEvent;
            DatasetResultView = datasetResultView;

            //DataInsightResultView
            DataInsightResultView dataInsightResultView = new DataInsightResultView();
            DataInsightResultViewModel dataInsightResultViewModel = new DataInsightResultViewModel(RootFrame, SelectedDataInsightItem);
            // The insight view model reports favorite changes through ItemFavoriteStateChanged,
            // also routed to SelectedFavoriteChangeEvent.
            dataInsightResultViewModel.ItemFavoriteStateChanged += SelectedFavoriteChangeEvent;
            dataInsightResultView.DataContext = dataInsightResultViewModel;
            this.DataInsightResultView = dataInsightResultView;


            // Only the evaluation type items are created here; DatasetOrderItems and
            // DataInsightOrderItems are not created by this constructor.
            EvaluationTypeItems = new ObservableCollection<ComboBoxItemContext>();

            this.IsShowManualPopup = false;
            this.IsShowDatasetPopup = false;
        }

        /// <summary>
        /// Switching favorite mode changes what the lists show via ChangeFavoriteMode.
        /// </summary>
        public bool IsFavoriteMode
        {
            get
            {
                return isFavoriteMode;
            }
            set
            {
                // The comparison reads the current field, so ChangeFavoriteMode runs only on a
                // real change (false to true or true to false), and during that call
                // IsFavoriteMode still returns the old value because the field is updated
                // afterwards.
                if(IsFavoriteMode != value)
                {
                    ChangeFavoriteMode(value);
                }
                SetProperty(ref isFavoriteMode, value);
            }
        }

        /// <summary>
        /// Visibility flag for the output-with-reason action; the constructor sets it to false.
        /// </summary>
        public bool IsOutputEvalPredWithReasonVisible
        {
            get
            {
                return isOutputEvalPredWithReasonVisible;
            }

            set
            {
                SetProperty(ref isOutputEvalPredWithReasonVisible, value);
            }
        }

        /// <summary>
        /// Visibility flag for the combined-data output; it is not set in the constructor, so it
        /// keeps the bool default of false until assigned.
        /// </summary>
        public bool IsOutputDataCombineDataVisible
        {
            get
            {
                return isOutputDataCombineDataVisible;
            }

            set
            {
                SetProperty(ref isOutputDataCombineDataVisible, value);
            }
        }
    }
}
