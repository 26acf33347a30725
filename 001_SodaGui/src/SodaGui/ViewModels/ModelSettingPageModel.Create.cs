/*
 * Runs the page's "create" actions: opening the wizards that build a new model, dataset or data
 * insight, and putting their finished results into the page's lists. Most entry points clear and
 * track usage logs, then check the licence via SettingManager.UsedFeatureInfo. If the check fails
 * they show a licence error in the shared OverlayViewModel.Instance and stop; otherwise they open
 * the matching wizard there. The wizard events are wired to LearningSuccess, CreateDatasetSuccess,
 * CreateDatasetModel or CreateInsightCompleted, which save the new object, add it to a list,
 * rebuild order choices, resort and select it. OverlayClosed is hooked to the overlay's close
 * delegate so in-app help comes back after a wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.ViewModels.Overlay.DataInsight;
using SodaGui.ViewModels.Overlay.Dataset;
using SodaGui.ViewModels.Overlay.License;
using SodaGui.Views;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.DataInsight;
using SodaGui.Views.Overlay.Dataset;
using SodaGui.Views.Overlay.License;
using System.Threading;
using System.Management;
using SodaGui.ViewModels;
using LiveCharts.Wpf;

namespace SodaGui.ViewModels
{
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        private void OnNewModel(object parameter) 
        {
            // The model log is cleared and the event tracked before the licence check, so a
            // refused attempt is still recorded.
            SodaGui.Models.LogSendManager.ClearModelLogInfo();
            SodaGui.Models.LogSendManager.TrackEvent("CreateNewModel");

            // If you do not have a learned license, it is a not-create learning license.
            if (SettingManager.UsedFeatureInfo == null ||
                SettingManager.UsedFeatureInfo.HasLicensedPermission(6u) == false)
            {
                // A null feature info counts as unlicensed. The error view is centred in the
                // overlay and the wizard is never opened.
                var osm = OverlayViewModel.Instance;
                var licenseMsgView = new LicenseErrorMsgView();
                var vm = new LicenseErrorMsgViewModel
                {
                    Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateLearnModel,
                };

                osm.ShowOverlay(licenseMsgView, vm, VerticalAlignment.Center, HorizontalAlignment.Center);

                return;
            }

            // The wizard is only opened when the empty project folder exists on disk; otherwise a
            // failure message box is shown instead.
            if(FileUtility.ExistsDirectory(FileUtility.GetEmptyProjectPath()))
            {
                // Stamped as soon as the wizard is about to open, so it is set even if the user
                // later cancels the wizard.
                SettingManager.CreateModelUsedLog = System.DateTime.Now;
                var learingView = new TrainingWizardView();

                // The wizard receives the names of every existing trained model, plus the dataset
                // list below.
                var modelNameList = new List<string>();
                this.GetAllLearnedItem(ModelListItemType.Training).ForEach(tm => modelNameList.Add(tm.Name));
                var learnVm = new TrainingWizardViewModel(this.ModelEmptyProject, modelNameList, this.DataSetItemList);

                // When training finishes, LearningSuccess adds the new model to the page.
                learnVm.CompleteEvent += LearningSuccess;

                var overlayModel = OverlayViewModel.Instance;
                // Whenever this shared overlay closes, OverlayClosed runs and shows in-app help
                // again.
                overlayModel.CloseDelegete += OverlayClosed;

                overlayModel.ShowOverlay(learingView, learnVm, VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, false);
            }
            else
            {
                string message = Properties.Resources.IDS_NewModel_CreateFailed;
                // The handler closes the overlay only when the user answers OK; any other result
                // leaves it as it is.
                MsgBoxPresenter.ShowMessageBox("IDS_NewModel_CreateFailed", message: message, handler: (state, param) =>
                {
                    if (state == MsgResultState.OK)
                    {
                        OverlayViewModel.Instance.CloseOverlay();
                    }
                }, isCenterButton: true);
            }
        }

        /// <summary>
        /// Restores in-app help for this page. It serves as the overlay close handler and is also
        /// called directly after a dataset is created and at the end of LearningSuccess.
        /// </summary>
        private void OverlayClosed()
        {
            InAppHelpPresenter.ShowInAppHelp(this);
        }

        /// <summary>
        /// Opens the dataset wizard. The whole body is inside a try block, so any exception is only
        /// logged by message and the user sees no error.
        /// </summary>
        private void OnCreateDataset(object parameter) 
        {
            try
            {

                SodaGui.Models.LogSendManager.ClearModelLogInfo();
                SodaGui.Models.LogSendManager.ClearDatasetLogInfo();

                SodaGui.Models.LogSendManager.TrackEvent("CreateDataset");

                // If you do not have a learned license, it is a not-create learning license.
                if (SettingManager.UsedFeatureInfo == null ||
                    SettingManager.UsedFeatureInfo.HasLicensedPermission(24u) == false )
                {
                    // Dataset creation checks a different permission value from model and insight
                    // creation. Without it, a centred licence error overlay is shown and nothing
                    // else happens.
                    var osm = OverlayViewModel.Instance;
                    var licenseMsgView = new LicenseErrorMsgView();
                    var vm = new LicenseErrorMsgViewModel
                    {
                        Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateDataset,
                    };

                    osm.ShowOverlay(licenseMsgView, vm, VerticalAlignment.Center, HorizontalAlignment.Center);

                    return;
                }

                // Records when data preparation was last started. It is set before the wizard
                // opens, so it is recorded even if the wizard is cancelled.
                SettingManager.DataPreparationUsedLog = System.DateTime.Now; ;

                var dtNameList = new List<string>();
                this.GetAllLearnedItem(ModelListItemType.Dataset).ForEach(dt => dtNameList.Add(dt.Name));

                var createDatasetView = new DatasetWizardView();
                // Unlike the model and insight wizards, this one gets only the existing dataset
                // names, not the dataset list.
                var createDatasetViewModel = new DatasetWizardViewModel(this.DatasetEmptyProject, dtNameList);

                // The wizard can end two ways. CompleteEvent adds the dataset and closes the
                // overlay. CreateModelEvent adds the dataset and then continues straight into
                // OnCreateDatasetModel.
                createDatasetViewModel.CompleteEvent += CreateDatasetSuccess;
                createDatasetViewModel.CreateModelEvent += CreateDatasetModel;

                var vmModal = OverlayViewModel.Instance;
                vmModal.CloseDelegete += OverlayClosed;

                vmModal.ShowOverlay(createDatasetView, createDatasetViewModel, VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, false);
            }
            catch (Exception ex) 
            {
                Logger.Error($"[Error] ModelSettingPageModel OnCreateDataset Error='{ex.Message}'");
            }
        }

        /// <summary>
        /// Opens the insight wizard. It clears all three log kinds before tracking, and it checks
        /// the same permission value as new-model creation.
        /// </summary>
        private void OnCreateDataInsight(object parameter)
        {
            try
            {
                SodaGui.Models.LogSendManager.ClearModelLogInfo();
                SodaGui.Models.LogSendManager.ClearDatasetLogInfo();
                SodaGui.Models.LogSendManager.ClearInsightLogInfo();

                SodaGui.Models.LogSendManager.TrackEvent("CreateDataInsight");

                // If you do not have a learned license, it is a not-create learning license.
                if (SettingManager.UsedFeatureInfo == null ||
                    SettingManager.UsedFeatureInfo.HasLicensedPermission(6u) == false)
                {
                    var osm = OverlayViewModel.Instance;
                    var licenseMsgView = new LicenseErrorMsgView();
                    var vm = new LicenseErrorMsgViewModel
                    {
                        Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateInsight,
                    };

                    osm.ShowOverlay(licenseMsgView, vm, VerticalAlignment.Center, HorizontalAlignment.Center);

                    return;
                }

                var insightNameList = new List<string>();
                this.GetAllLearnedItem(ModelListItemType.DataInsight).ForEach(tm => insightNameList.Add(tm.Name));

                var createDataInsightView = new DataInsightWizardView();
                // This overload takes the dataset list. OnCreateInsightFromModel uses one that
                // takes a training and its data path instead.
                var vmInsight = new DataInsightWizardViewModel(this.DataInsightEmptyProject, insightNameList, this.DataSetItemList);

                vmInsight.CompleteEvent += CreateInsightCompleted;

                var vmModal = OverlayViewModel.Instance;
                vmModal.CloseDelegete += OverlayClosed;

                vmModal.ShowOverlay(createDataInsightView, vmInsight, VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, false);
                
            }
            catch (Exception ex) 
            {
                Logger.Error($"[Error] ModelSettingPageModel OnCreateInsight Error='{ex.Message}'");
            }
        }

        /// <summary>
        /// Starts an insight from an existing model. The page is switched to the insight list and
        /// its summary tab before the licence check, so a refused attempt still leaves the page on
        /// insights.
        /// </summary>
        private void OnCreateInsightFromModel(Training training, string trainingDataPath)
        {
            try
            {
                // The result view's DataContext is cast with "as" and called with "?.", so a
                // context that is not a DataInsightResultViewModel is skipped silently.
                OnModelDatasetChange("DataInsight");
                (DataInsightResultView.DataContext as DataInsightResultViewModel)?.ChangeSelectedTab<DataInsightResultSummaryTabViewModel>();

                LogSendManager.ClearModelLogInfo();
                LogSendManager.ClearDatasetLogInfo();
                LogSendManager.ClearInsightLogInfo();

                LogSendManager.TrackEvent("CreateDataInsightFromModel");

                // If you do not have a learned license, it is a not-create learning license.
                if (SettingManager.UsedFeatureInfo == null ||
                    SettingManager.UsedFeatureInfo.HasLicensedPermission(6u) == false)
                {
                    var osm = OverlayViewModel.Instance;
                    var licenseMsgView = new LicenseErrorMsgView();
                    var vm = new LicenseErrorMsgViewModel
                    {
                        Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateInsight,
                    };

                    osm.ShowOverlay(licenseMsgView, vm, VerticalAlignment.Center, HorizontalAlignment.Center);

                    return;
                }

                var insightNameList = new List<string>();
                this.GetAllLearnedItem(ModelListItemType.DataInsight).ForEach(tm => insightNameList.Add(tm.Name));

                var createDataInsightView = new DataInsightWizardView();
                // The wizard is seeded with the chosen training and its data path rather than with
                // the dataset list.
                var vmInsight = new DataInsightWizardViewModel(this.DataInsightEmptyProject, insightNameList, training, trainingDataPath);

                vmInsight.CompleteEvent += CreateInsightCompleted;

                var vmModal = OverlayViewModel.Instance;
                vmModal.CloseDelegete += OverlayClosed;

                vmModal.ShowOverlay(createDataInsightView, vmInsight, VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, false);

            }
            catch (Exception ex)
            {
                // Unlike OnCreateDataInsight, a failure here is also shown to the user as a common
                // error message box before it is logged.
                MsgBoxPresenter.ShowMessageBox("IDS_CommonError", message: Properties.Resources.IDS_CommonError);
                Logger.Error($"[Error] ModelSettingPageModel OnCreateInsightFromModel Error='{ex.Message}'");
            }
        }

        /// <summary>
        /// Handles a finished insight wizard. It adds and tracks the insight but does not call
        /// CloseOverlay itself, unlike CreateDatasetSuccess. Exceptions are only logged.
        /// </summary>
        private void CreateInsightCompleted(DataInsight insight)
        {
            try
            {
                AddDataInsightItem(insight);
                LogSendManager.TrackEvent("DataInsightCreateComplete");
                LogSendManager.ClearInsightLogInfo();
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] ModelSettingPageModel CreateInsightSuccess Error='{ex.Message}'");
            }
        }

        /// <summary>
        /// Handles a finished dataset wizard. The preview tab is selected first, dataset-create
        /// mode is flagged, and then the dataset is added.
        /// </summary>
        private void CreateDatasetSuccess(DataSet dt)
        {
            try
            {
                (DatasetResultView.DataContext as DatasetResultViewModel)?.ChangeSelectedTab<DatasetResultPreviewTabViewModel>();
                SettingManager.IsUseDataSetCreateMode = true;
                this.AddDatasetItem(dt);
                LogSendManager.TrackEvent("DatasetCreateComplete");
                LogSendManager.ClearDatasetLogInfo();
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] ModelSettingPageModel CreateDatasetSuccess Error='{ex.Message}'");
            }

            // These calls sit outside the try block, so the overlay closes and help returns even
            // when adding the dataset throws.
            OverlayViewModel.Instance.CloseOverlay();
            OverlayClosed();
        }

        /// <summary>
        /// The overlay is closed before anything else, so the dataset wizard is gone before
        /// OnCreateDatasetModel takes over.
        /// </summary>
        private void CreateDatasetModel(DataSet dt)
        {
            OverlayViewModel.Instance.CloseOverlay();

            try
            {
                LogSendManager.TrackEvent("DatasetCreateCompleteNextModelCreate");
                LogSendManager.ClearDatasetLogInfo();

                SettingManager.IsUseDataSetCreateMode = true;
                // AddDatasetItem catches its own errors and returns false instead. Its result is
                // not checked here, so OnCreateDatasetModel is called either way.
                this.AddDatasetItem(dt);
                OnCreateDatasetModel();
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] ModelSettingPageModel CreateDatasetModel Error='{ex.Message}'");
            }
        }

        /// <summary>
        /// Returns false only when an exception occurs. If LoadCoreObject returns false, nothing is
        /// saved or listed, yet the method still returns true.
        /// </summary>
        private bool AddDatasetItem(DataSet dt)
        {
            bool isSucceeded = true;

            try
            {
                // Favourite mode is switched off before the list and selection change.
                if (this.IsFavoriteMode)
                {
                    this.IsFavoriteMode = false;
                }

                if (dt.LoadCoreObject())
                {
                    dt.Save();

                    var dti = new DatasetItem(dt);

                    // Only an item without a parent becomes a new top-level entry. A child item is
                    // not added to the list, but the order choices are still rebuilt and the item
                    // is still made active.
                    if (dti.IsNoParentDatasetItem)
                    {
                        this.DataSetItemList.Add(new ModelListItem(false, dti, ModelListItemType.Dataset));

                        // The flag turns true with the first top-level dataset and is never reset
                        // here.
                        if (this.HasDatasetLearnedItem is false)
                        {
                            this.HasDatasetLearnedItem = true;
                        }
                    }

                    // The order choices are rebuilt from the updated list before sorting by the
                    // current order, so the new entry is included. Only then is the selection
                    // moved to it.
                    this.DatasetOrderItems = this.GetEvaluationTypeItems(this.DataSetItemList, ModelListItemType.Dataset);
                    this.SortDatasetItems(this.SelectedDatasetOrder);
                    this.SetActiveDataset(dti);
                }         
            }
            catch (Exception ex)
            {
                isSucceeded = false;
                Logger.Error($"[Error] ModelSettingPageModel AddDatasetItem Error='{ex.Message}'");
            }

            return isSucceeded;
        }

        /// <summary>
        /// Unlike AddDatasetItem, no core object is loaded: the insight is saved unconditionally.
        /// It returns false only when an exception is thrown.
        /// </summary>
        private bool AddDataInsightItem(DataInsight di)
        {
            bool isSucceeded = true;

            try
            {
                if (this.IsFavoriteMode)
                {
                    this.IsFavoriteMode = false;
                }

                di.Save();

                // The flag is set after Save and before the item wrapper is built from the
                // insight.
                di.IsAfterCreate = true;

                var ditem = new DataInsightItem(di);

                // Same rule as for datasets: child insights are not added as top-level entries,
                // but the item is still made active.
                if (ditem.IsNoParentDataInsightItem)
                {
                    this.DataInsightItemList.Add(new ModelListItem(false, ditem, ModelListItemType.DataInsight));

                    if(this.HasDataInsightLearnedItem is false)
                    {
                        this.HasDataInsightLearnedItem = true;
                    }
                }

                this.DataInsightOrderItems = this.GetEvaluationTypeItems(this.DataInsightItemList, ModelListItemType.DataInsight);
                this.SortDataInsightItems(this.SelectedDataInsightOrder);
                this.SetActiveInsight(ditem);
                
            }
            catch (Exception ex)
            {
                isSucceeded = false;
                Logger.Error($"[Error] ModelSettingPageModel AddDatasetItem Error='{ex.Message}'");
            }

            return isSucceeded;
        }

        /// <summary>
        /// Handles a finished training. When tm is null, all the list work is skipped, but the
        /// first-learned popup and hint checks still run. The finally block calls OverlayClosed on
        /// every path, including the early return.
        /// </summary>
        private void LearningSuccess(Training tm)
        {
            try
            {
                if (tm != null)
                {
                    // The core object is loaded first because both the model log and the
                    // data-combine statistics below read tm.Core.
                    tm.LoadCoreObject();

                    LogSendManager.SetModelInfoLog(tm, true);
                    LogSendManager.TrackEvent("LearningDone");

                    // create combine log 
                    if(tm.IsUseDataCombine)
                    {
                        // One event name is built by appending segments. For example, template 5,
                        // a main table with 100 rows and 8 columns, and one N-1 relation to a
                        // dated table with 200 rows and 3 columns gives
                        // "DataCombineLearnDone_DataJoinRuleTemplatedID:5_JoinRelation:main:100:8_JoinRelation:N-1-trans:200:3".
                        string logDetailUserAddRule = "DataCombineLearnDone_";
                        // If any statistics call throws, the error is logged and the name built so
                        // far is still tracked below.
                        try
                        {
                            SodaCoreWrapper.DataSetConcatInfoWrapper dcs
                                = tm.Core.DataSetStatistics.GetDataSetConcatInfo();

                            string execFeatureSel =
                            (tm.Core.DatasetPreprocWrap.GetExecFeatureSelect() ? "1" : "0");
                            LogSendManager.SetLogElement(LogKeyName.ExcecFeatureSelectFlag, execFeatureSel);

                            int tempId = dcs.GetAppliedGenerationRuleTemplateID();
                            logDetailUserAddRule += string.Format("{0}:{1}_",
                                "DataJoinRuleTemplatedID", tempId.ToString());

                            // A table's row count is the total count in its first column's
                            // statistics. A table with no columns reports 0 rows.
                            SodaCoreWrapper.DataSetTableWrapper masterTableWrapper = dcs.GetSourceDataSetTable(0);
                            var masterStat = masterTableWrapper.GetDataSetAt(0).GetDataSetStat();
                            var masterStatColumnCnt = masterStat.GetColumnList().GetSize();
                            int masterCnt = 0;

                            if (0 < masterStatColumnCnt)
                            {
                                masterCnt = masterStat.GetColumnList().GetAt(0).GetStatistics().GetTotalNum();
                            }

                            logDetailUserAddRule += string.Format("JoinRelation:{0}:{1}:{2}", 
                                "main", masterCnt.ToString(), masterStatColumnCnt.ToString());

                            // Dataset 0 of the master table was already logged as "main". Datasets
                            // 1 onward each add a "row" segment.
                            int masterDataSetCount = masterTableWrapper.GetDataSetCount();
                            if ((1 < masterDataSetCount))
                            {
                                for (var i = 1; i < masterDataSetCount; i++)
                                {
                                    var stat = masterTableWrapper.GetDataSetAt(i).GetDataSetStat();
                                    var statColumnCnt = stat.GetColumnList().GetSize();
                                    int tableCnt = 0;

                                    if (0 < statColumnCnt)
                                    {
                                        tableCnt = stat.GetColumnList().GetAt(0).GetStatistics().GetTotalNum();
                                    }

                                    logDetailUserAddRule += string.Format("_JoinRelation:{0}:{1}:{2}", 
                                        "row", tableCnt.ToString(), statColumnCnt.ToString());
                                }
                            }

                            int relationCnt = dcs.GetTableRelationCount();

                            if (0 < relationCnt)
                            {
                                for (var i = 0; i < relationCnt; i++)
                                {
                                    // Relation i is paired with table i+1 and source table i+1,
                                    // because index 0 is the master table.
                                    var relation = dcs.GetTableRelation(i);
                                    var table = dcs.GetTable(i + 1);

                                    // The relation type is converted to the wrapper enum through
                                    // its string name. A name missing from the enum throws, and
                                    // the catch below handles it.
                                    SodaCoreWrapper.JoinRelationTypeIDs relationType
                                        = (SodaCoreWrapper.JoinRelationTypeIDs)Enum.Parse(
                                            typeof(SodaCoreWrapper.JoinRelationTypeIDs),
                                            (relation.GetTableRelationType().ToString()));

                                    // A type not covered by the switch leaves the label empty. A
                                    // 200-row, 3-column table then adds "_JoinRelation::200:3", or
                                    // "_JoinRelation:-trans:200:3" if it has a date column.
                                    string relationTypeStr = string.Empty;
                                    switch (relationType)
                                    {
                                        case SodaCoreWrapper.JoinRelationTypeIDs.N_M:
                                            relationTypeStr = "N-M"; break;
                                        case SodaCoreWrapper.JoinRelationTypeIDs.N_One:
                                            relationTypeStr = "N-1"; break;
                                        case SodaCoreWrapper.JoinRelationTypeIDs.One_N:
                                            relationTypeStr = "1-N"; break;
                                        case SodaCoreWrapper.JoinRelationTypeIDs.One_One:
                                            relationTypeStr = "1-1"; break;
                                    }

                                    // A joined table with a date column gets a "-trans" suffix, as
                                    // in "1-N-trans".
                                    if (table.HasDateColumn())
                                    {
                                        relationTypeStr += "-trans";
                                    }

                                    var stat = dcs.GetSourceDataSetTable(i + 1).GetDataSetAt(0).GetDataSetStat();
                                    var statColumnCnt = stat.GetColumnList().GetSize();
                                    int tableCnt = 0;
                                    if (0 < statColumnCnt)
                                    {
                                        tableCnt = stat.GetColumnList().GetAt(0).GetStatistics().GetTotalNum();
                                    }

                                    logDetailUserAddRule += string.Format("_JoinRelation:{0}:{1}:{2}", 
                                        relationTypeStr, tableCnt.ToString(), statColumnCnt.ToString());
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"[Error] DataCombineLogCreate ErrorMessage = {ex.Message}");
                        }

                        // This is tracked even when building the name failed partway, so it may
                        // hold only the leading segments.
                        LogSendManager.TrackEvent(logDetailUserAddRule);
                    }

                    LogSendManager.ClearLearningInfo();

                    // The current training is set before the list updates because the parent
                    // lookup below compares against this.Training.Project.
                    this.Training = tm;

                    if (this.IsFavoriteMode)
                    {
                        this.IsFavoriteMode = false;
                    }

                    var tmi = new TrainingItem(tm);

                    // A top-level model gets a new list entry and the empty project's model
                    // indexes are rearranged. Otherwise the item is attached under the entry whose
                    // project matches. If no entry matches, the item is not listed.
                    if (tmi.IsNoParentTrainingItem)
                    {
                        this.TrainingModelItemList.Add(new ModelListItem(false, tmi, ModelListItemType.Training));
                        ModelEmptyProject.ArrangeMentModelIndex();
                    }
                    else
                    {
                        var existingModel = this.TrainingModelItemList.FirstOrDefault(li => li.ProjectItem != null && li.ProjectItem.Project == this.Training.Project);

                        if (existingModel != null)
                        {
                            existingModel.ProjectLearnItems.Add(tmi);
                            existingModel.ProjectItem.Project.ArrangeMentModelIndex();
                        }
                    }

                    if (this.HasModelLearnedItem is false)
                    {
                        this.HasModelLearnedItem = true;
                    }

                    // The current evaluation type is kept when HasEvaluationType finds it among
                    // the rebuilt choices (index 0 or more). Otherwise it falls back to
                    // defaultSortOrder.
                    this.EvaluationTypeItems = this.GetEvaluationTypeItems(this.TrainingModelItemList, ModelListItemType.Training);

                    var curEvaluationType = this.EvaluationType;
                    var evaluationTypes = this.GetEvaluationTypeItems(this.TrainingModelItemList, ModelListItemType.Training);

                    if(this.HasEvaluationType(evaluationTypes, curEvaluationType) >= 0)
                    {
                        this.EvaluationTypeItems = evaluationTypes;
                        this.EvaluationType = curEvaluationType;
                    }
                    else
                    {
                        this.EvaluationTypeItems = evaluationTypes;
                        this.EvaluationType = defaultSortOrder;
                    }

                    // The new model is selected first; then its evaluation value is applied and
                    // the list is sorted by the chosen type.
                    SetActiveModel(tmi, true);
                    this.SetEvaluationValue(this.EvaluationType);
                    this.SortModelItems(this.EvaluationType);

                    // A model-update model opens the comparison tab.
                    if (tm.IsModelUpdateModel)
                    {
                        ModelResultViewModel?.ChangeSelectedTab<ModelCompareTabViewModel>();
                    }
                    // For a model trained from a dataset, the dataset item whose folder name
                    // equals tm.SourceDatasetPathName is found. That dataset records the training
                    // path and becomes the base dataset. Both data paths are cut to bare file
                    // names and saved. If no dataset matches, nothing changes.
                    if (tm.IsCreateFromDataset)
                    {
                        var dt = GetAllLearnedItem(ModelListItemType.Dataset).FirstOrDefault(dtItem => ((DatasetItem)dtItem).Dataset.DatasetPathDirName.Equals(tm.SourceDatasetPathName));
                        if (dt != null)
                        {
                            ((DatasetItem)dt).Dataset.CreateTrainingPaths.Add(tm.TrainingPath);
                            tm.BaseDataset = ((DatasetItem)dt).Dataset;
                            tm.OriginalTrainingDataPath = FileUtility.GetFileName(tm.OriginalTrainingDataPath);
                            tm.TrainingDataPath = FileUtility.GetFileName(tm.TrainingDataPath);
                            tm.Save();
                        }
                    }
                    // These settings are only ever set to true here, never cleared.
                    if (tm.HasLagFeatureAutoGenColumnExists)
                    {
                        SettingManager.HasUsedLagFeatureAutoGen = true;
                    }
                    if (tm.IsPredictionInterval) 
                    {
                        SettingManager.HasCreatePredictionIntervalModel = true;
                    }

                    CurrentModelListType = ModelListItemType.Training;

                }
                // The popup flag is posted to the current synchronization context, so it is set on
                // a later dispatch rather than during this handler.
                if (SettingManager.IsFirstLearned)
                {
                    SynchronizationContext.Current.Post(delegate{
                        IsDisplayModelListPopup = true;
                    }, null);
                }
                // The hint runs once: IsHintTabShown is set first. It triggers on 3 or more older
                // models, or when older plus completed equals exactly 3 (for example 1 older and 2
                // completed). With 0 older and 4 completed, the sum of 4 does not trigger it.
                if (!SettingManager.IsHintTabShown 
                    && (SettingManager.OlderV3_2ModelCount >= 3 || SettingManager.OlderV3_2ModelCount + SettingManager.LearnCompleteCount == 3))
                {
                    SettingManager.IsHintTabShown = true;
                    // After the first learning, the hint popup is only reserved on the result
                    // view. Otherwise it is posted to display.
                    if (SettingManager.IsFirstLearned)
                    {
                        ModelResultViewModel.IsReservedHintPopup = true;
                    }
                    else
                    {
                        SynchronizationContext.Current.Post(delegate {
                            ModelResultViewModel.IsDisplayUseHintPopup = true;
                        }, null);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] LearningSuccess ErrorMessage = {ex.Message}");
            }
            finally
            {
                OverlayClosed();
            }
        }
        
        /// <summary>
        /// Repeats LearningSuccess's list, evaluation and sort steps without logging, dataset
        /// linking or settings flags. It returns false when SetActiveModel fails, in which case no
        /// sort is applied, or when an exception is thrown.
        /// </summary>
        private bool AddTrainignModel(Training tm)
        {
            bool isSucceeded = true;

            try
            {
                this.Training = tm;
                var tmi = new TrainingItem(tm);

                if (tmi.IsNoParentTrainingItem)
                {
                    this.TrainingModelItemList.Add(new ModelListItem(false, tmi, ModelListItemType.Training));
                    ModelEmptyProject.ArrangeMentModelIndex();
                }
                else
                {
                    var existingModel = this.TrainingModelItemList.FirstOrDefault(li => li.ProjectItem != null && li.ProjectItem.Project == this.Training.Project);

                    if (existingModel != null)
                    {
                        existingModel.ProjectLearnItems.Add(tmi);
                        existingModel.ProjectItem.Project.ArrangeMentModelIndex();
                    }
                }

                if (this.HasModelLearnedItem is false)
                {
                    this.HasModelLearnedItem = true;
                }

                this.EvaluationTypeItems = this.GetEvaluationTypeItems(this.TrainingModelItemList, ModelListItemType.Training);

                var curEvaluationType = this.EvaluationType;
                var evaluationTypes = this.GetEvaluationTypeItems(this.TrainingModelItemList, ModelListItemType.Training);

                if (this.HasEvaluationType(evaluationTypes, curEvaluationType) >= 0)
                {
                    this.EvaluationTypeItems = evaluationTypes;
                    this.EvaluationType = curEvaluationType;
                }
                else
                {
                    this.EvaluationTypeItems = evaluationTypes;
                    this.EvaluationType = defaultSortOrder;
                }

                if (SetActiveModel(tmi, true))
                {
                    this.SetEvaluationValue(this.EvaluationType);
                    this.SortModelItems(this.EvaluationType);
                }
                else
                {
                    isSucceeded = false;
                }
            }
            catch(Exception e)
            {
                // A null message is replaced by an empty string before logging.
                string message = e.Message ?? string.Empty;
                Logger.Error($"[Error] AddTrainignModel ErrorMessage = '{message}'");

                isSucceeded = false;
            }

            return isSucceeded;
        }

        /// <summary>
        /// While select-and-delete mode is on, this click only cancels that mode and returns
        /// without copying.
        /// </summary>
        private void OnCopyNewModel(object parameter)
        {
            if (observableSettingManager.IsSelectAndDelete)
            {
                SodaGui.Models.LogSendManager.TrackEvent("CancelSelectAndDelete_CreateCopyNewModel");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }

            SodaGui.Models.LogSendManager.ClearModelLogInfo();
            SodaGui.Models.LogSendManager.TrackEvent("CreateCopyNewModel");

            // If you do not have a learned license, it is a not-create learning license.
            if (SettingManager.UsedFeatureInfo == null ||
                SettingManager.UsedFeatureInfo.IsEnabled == false)
            {
                var osm = OverlayViewModel.Instance;
                var licenseMsgView = new LicenseErrorMsgView();
                var vm = new LicenseErrorMsgViewModel
                {
                    Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateLearnModel,
                };

                osm.ShowOverlay(licenseMsgView, vm, VerticalAlignment.Center, HorizontalAlignment.Center);

                return;
            }

            // The "as" cast makes any parameter that is not a TrainingItem arrive at the overload
            // as null.
            var tmi = parameter as TrainingItem;

            OnCopyNewModel(tmi, true);
        }
    }
}
