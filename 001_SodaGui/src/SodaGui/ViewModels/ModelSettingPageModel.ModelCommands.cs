/*
 * Handles the model settings page's commands and their can-execute checks for trained models,
 * datasets and data insights. The copy and update commands first check a license permission on
 * SettingManager.UsedFeatureInfo. They then gather every listed trained model's name through
 * GetAllLearnedItem and open a TrainingWizardView overlay whose completion goes to LearningSuccess
 * and whose closing goes to OverlayClosed. Several handlers first test
 * observableSettingManager.IsSelectAndDelete; when it is set they only leave that mode and return.
 * Rename, edit and drag-and-drop handlers change an item, assign the current selection to itself
 * and re-sort the matching list, while export handlers copy a CSV from the model's TrainingPath to
 * a file the user picks.
 */
using System;
using System.Collections.Generic;
using SodaGui.Properties;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.IO;
using SodaGui.Utility;
using SodaGui.Models;
using SodaGui.Views;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.CreateSlide;
using SodaGui.Views.Overlay.License;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.ViewModels.Overlay.CreateSlide;
using SodaGui.ViewModels.Overlay.License;
using Microsoft.Win32;

using log4net;
using Newtonsoft.Json;
using Microsoft.ApplicationInsights.DataContracts;

namespace SodaGui.ViewModels
{
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        //-----------
        // Commands
        //-----------
        private void OnCopyNewModel(TrainingItem ti, bool doAutoTransitionDataCombinePage = true)
        {
            // A null item, or an item with no Training, ends the command here without any message.
            Training currentModel = ti?.Training;
            if (currentModel == null)
            {
                return;
            }

            // License gate: a model built from a dataset that still has its BaseDataset needs
            // permission 24, and every other model needs permission 6. A null UsedFeatureInfo
            // counts as unlicensed in both branches. On failure a centered license error overlay
            // is shown and no wizard opens.
            if (currentModel.IsCreateFromDataset && currentModel.BaseDataset != null)
            {
                if (SettingManager.UsedFeatureInfo == null || SettingManager.UsedFeatureInfo.HasLicensedPermission(24) == false)
                {
                    OverlayViewModel.Instance.ShowOverlay(new LicenseErrorMsgView(), new LicenseErrorMsgViewModel() { Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateDataset }, VerticalAlignment.Center, System.Windows.HorizontalAlignment.Center, null, true, Visibility.Visible);
                    return;
                }
            }
            else if (SettingManager.UsedFeatureInfo == null || SettingManager.UsedFeatureInfo.HasLicensedPermission(6) == false)
            {
                OverlayViewModel.Instance.ShowOverlay(new LicenseErrorMsgView(), new LicenseErrorMsgViewModel() { Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateLearnModel }, VerticalAlignment.Center, System.Windows.HorizontalAlignment.Center, null, true, Visibility.Visible);
                return;
            }

            // The wizard receives the source model, the names of every trained model listed on the
            // page, and the flag that controls the automatic move to the data combine page.
            var wizard = new TrainingWizardView();
            var modelNameList = new List<string>();
            var models = GetAllLearnedItem(ModelListItemType.Training);
            models.ForEach(tm =>
            {
                modelNameList.Add(tm.Name);
            });
            var model = new TrainingWizardViewModel(currentModel, modelNameList, doAutoTransitionDataCombinePage);
            // LearningSuccess runs when the wizard reports completion. OverlayClosed is added to
            // the close delegate of the shared OverlayViewModel instance, so it is attached again
            // each time this command opens the wizard.
            model.CompleteEvent += LearningSuccess;
            OverlayViewModel.Instance.CloseDelegete += OverlayClosed;
            OverlayViewModel.Instance.ShowOverlay(wizard, model, VerticalAlignment.Stretch, System.Windows.HorizontalAlignment.Stretch, null, false, Visibility.Visible);
        }

        /// <summary>
        /// Enables copying only when every input file the copied model would need still exists on
        /// disk. It checks, in order, the main data file, the evaluation file and, for data-combine
        /// models, each source dataset file. The first missing file returns false, and any
        /// exception is logged and also gives false.
        /// </summary>
        private bool CanCopyNewModel(object parameter)
        {
            var canExec = true;
            try
            {
                Training training = null;
                TrainingItem ti = parameter as TrainingItem;
                if (ti != null)
                {
                    training = ti.Training;
                }
                if (training == null) return false;

                var datasetPath = string.Empty;
                // Picks the main data file. For data combine it is the combine source. For a model
                // update that uses range-picking evaluation data it is the combined export under
                // TrainingPath. Otherwise it is OriginalTrainingDataPath when set, else
                // TrainingDataPath, and for a dataset-based model that file name is looked up
                // inside the base dataset's folder instead.
                if (training.IsUseDataCombine == true)
                {
                    datasetPath = training.DataCombineSourceFilePath;
                }
                else if (training.IsModelUpdateModel == true && training.EvalDataPolisy == SodaCoreWrapper.DataProcPolicyIDs.RangePickingEvalData)
                {
                    datasetPath = Path.Combine(training.TrainingPath, FileUtility.GetExportModelUpdateAllPath(), Properties.Resources.IDS_ModelUpdate_AllOutputFileName);
                }
                else
                {
                    datasetPath = string.IsNullOrEmpty(training.OriginalTrainingDataPath) ? training.TrainingDataPath : training.OriginalTrainingDataPath;
                    if (training.IsCreateFromDataset && training.BaseDataset != null)
                    {
                        datasetPath = Path.Combine(training.BaseDataset.DatasetPath, SodaGui.Utility.FileUtility.GetFileName(datasetPath));
                    }
                }
                // An empty path, left when the chosen source property is empty, also fails this
                // check and disables the command.
                if (File.Exists(datasetPath) == false)
                {
                    return false;
                }

                // For data combine the evaluation file is optional and is checked only when a path
                // is set. Otherwise a separate evaluation file is required only when there is no
                // OriginalTrainingDataPath and the model does not use cross-validation.
                if (training.IsUseDataCombine == true)
                {
                    if (string.IsNullOrEmpty(training.DataCombineSourceEvalPath) == false && File.Exists(training.DataCombineSourceEvalPath) == false)
                    {
                        return false;
                    }
                }
                else if (string.IsNullOrEmpty(training.OriginalTrainingDataPath) && training.IsCrossValidation == false)
                {
                    string evalFilePath = training.IsUseDataCombine ? training.DataCombineSourceEvalPath : training.EvalutionDataPath;
                    if (File.Exists(evalFilePath) == false) return false;
                }

                // Walks every table of the dataset concat info and every dataset in each table, so
                // any source file that has been deleted or moved since training disables the copy.
                // When DataSetStatistics is null this walk is skipped.
                if (training.IsUseDataCombine == true && training.Core.DataSetStatistics != null)
                {
                    var concatInfo = training.Core.DataSetStatistics.GetDataSetConcatInfo();
                    for (int index1 = 0; index1 < concatInfo.GetTableCount(); index1++)
                    {
                        var table = concatInfo.GetSourceDataSetTable(index1);
                        for (int index2 = 0; index2 < table.GetDataSetCount(); index2++)
                        {
                            var path = table.GetDataSetAt(index2).GetDataPath();
                            if (File.Exists($"{path}") == false)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any failure while reading paths or core statistics is treated as "cannot copy"
                // instead of passing the exception to the command binding.
                Logger.Error($"[Error] CanCopyNewModel ErrorMessage = {e.Message}");
                canExec = false;
            }
            return canExec;
        }

        /// <summary>
        /// Opens the training wizard so that a new model can be built from the currently selected
        /// training.
        /// </summary>
        private void OnModelUpdate(object parameter)
        {

            // Add Logic to block Model Update during "Select and Delete mode"
            if (observableSettingManager.IsSelectAndDelete)
            {
                // Cancel "IsSelectedAndDelete"

                LogSendManager.TrackEvent("CancelSelectAndDelete_ModelUpdate");
                // While select-and-delete mode is on, pressing this command only leaves that mode
                // and does not start an update.
                observableSettingManager.IsSelectAndDelete = false;
                //  End Select and Delete mode

                return;
            }

            // The per-model log info is cleared before the ModelUpdate event is tracked.
            LogSendManager.ClearModelLogInfo();
            LogSendManager.TrackEvent("ModelUpdate");
            // Model update uses the same permission 6 as creating a learned model; a null
            // UsedFeatureInfo is treated as unlicensed.
            if (SettingManager.UsedFeatureInfo == null || SettingManager.UsedFeatureInfo.HasLicensedPermission(6) == false)
            {
                OverlayViewModel.Instance.ShowOverlay(new LicenseErrorMsgView(), new LicenseErrorMsgViewModel() { Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateLearnModel }, VerticalAlignment.Center, System.Windows.HorizontalAlignment.Center, null, true, Visibility.Visible);
                return;
            }
            // The wizard is built on ModelEmptyProject, so its directory must exist. When it does
            // not, only the create-failed message is shown.
            if (FileUtility.ExistsDirectory(FileUtility.GetEmptyProjectPath()) == true)
            {
                var wizard = new TrainingWizardView();
                var modelNameList = new List<string>();
                var models = GetAllLearnedItem(ModelListItemType.Training);
                models.ForEach(tm =>
                {
                    modelNameList.Add(tm.Name);
                });
                // Unlike the copy command, this wizard receives the empty project and the selected
                // training rather than a single source model.
                var model = new TrainingWizardViewModel(ModelEmptyProject, SelectedTrItem.SelectedTraining, modelNameList);
                model.CompleteEvent += LearningSuccess;
                OverlayViewModel.Instance.CloseDelegete += OverlayClosed;
                OverlayViewModel.Instance.ShowOverlay(wizard, model, VerticalAlignment.Stretch, System.Windows.HorizontalAlignment.Stretch, null, false, Visibility.Visible);
            }
            else
            {
                String message = Properties.Resources.IDS_NewModel_CreateFailed;
                // When the user confirms the failure message with OK, any open overlay is closed.
                MsgBoxPresenter.ShowMessageBox(nameof(Properties.Resources.IDS_NewModel_CreateFailed), null, message, (result, param) =>
                {
                    if (result == MsgResultState.OK)
                    {
                        OverlayViewModel.Instance.CloseOverlay();
                    }
                });
            }
        }

        /// <summary>
        /// Opens the slide creation wizard for the selected training. The event is always tracked,
        /// but with no selected training nothing is opened.
        /// </summary>
        public void OnCreateSlide()
        {
            LogSendManager.TrackEvent("MaterialGeneration\u200B");
            if (SelectedTrItem.SelectedTraining != null)
            {
                var view = new CreateSlideWizardView();
                var model = new CreateSlideWizardViewModel(SelectedTrItem.SelectedTraining);
                OverlayViewModel.Instance.CloseDelegete += OverlayClosed;
                OverlayViewModel.Instance.ShowOverlay(view, model, VerticalAlignment.Stretch, System.Windows.HorizontalAlignment.Stretch, null, false, Visibility.Visible);
            }
        }

        /// <summary>
        /// Enables the prediction export only when the evaluation output file exists directly under
        /// the model's TrainingPath. A parameter that is not a TrainingItem, or that has no
        /// Training, disables it.
        /// </summary>
        private bool CanOutputEvaluationPredictFilel(object parameter)
        {
            var canExec = true;

            Training training = null;
            TrainingItem ti = parameter as TrainingItem;
            if (ti != null)
            {
                training = ti.Training;
            }
            if (training == null) return false;


            var filePath = Path.Combine(training.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName);
            try
            {
                // An exception from the file check is logged and disables the command.
                canExec = FileUtility.ExistsFile(filePath);
            }
            catch (System.Exception e)
            {
                Logger.Error($"[Error] CanCopyNewModel ErrorMessage = {e.Message}");
                canExec = false;
            }
            return canExec;
        }

        /// <summary>
        /// Lets the user save a copy of the model's evaluation prediction CSV.
        /// </summary>
        private void OnOutputEvaluationPredictFile(object parameter)
        {
            // Block during "Select and Delete mode"
            if (observableSettingManager.IsSelectAndDelete)
            {
                // Cancel "IsSelectedAndDelete"

                LogSendManager.TrackEvent("CancelSelectAndDelete_OnOutputEvaluationPredictFile");
                // In select-and-delete mode the click only cancels that mode, and no dialog is
                // shown.
                observableSettingManager.IsSelectAndDelete = false;
                //  End Select and Delete mode
                return;
            }
            LogSendManager.TrackEvent("OnOutputEvaluationPredictFile");
            try
            {
                var ti = parameter as TrainingItem;
                var model = ti.Training;

                // 出力先のユーザ選択を出力
                var sfd = new SaveFileDialog();
                sfd.FilterIndex = 1; //初期位置
                sfd.Filter = Properties.Resources.IDS_OFD_CSVFilter;


                // ダイアログを表示する
                var result = sfd.ShowDialog();
                // ShowDialog returns a nullable bool, so both cancel (false) and null end the
                // command without copying.
                if (result != true) return;

                // ユーザの選択したファイルにコピー
                var exportFileName = sfd.FileName;
                var evalOutputFileName = Path.Combine(model.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileName);
                if (SodaGui.Utility.FileUtility.ExistsFile(evalOutputFileName))
                {
                    // The third argument is true, so an existing file at the chosen name is
                    // overwritten.
                    File.Copy(evalOutputFileName, exportFileName, true);
                }
                // The location of the chosen export file is then opened through FileUtility.
                SodaGui.Utility.FileUtility.OpenFileDirectory(exportFileName);
            }
            catch
            {
                // Any exception raised while reading the parameter, showing the dialog, copying or
                // opening the folder ends up as this single error message.
                MsgBoxPresenter.ShowMessageBox(nameof(Properties.Resources.IDS_OutputEvaluatePredFile_Error), null, Properties.Resources.IDS_OutputEvaluatePredFile_Error);
            }
        }

        /// <summary>
        /// Works like OnOutputEvaluationPredictFile, but exports the evaluation output file that
        /// includes reasons (IDS_Evaluation_OutputFileWithReasonName).
        /// </summary>
        private void OnOutputEvaluationPredictFileWithReason(object parameter)
        {
            // Block during "Select and Delete mode"
            if (observableSettingManager.IsSelectAndDelete)
            {
                // Cancel "IsSelectedAndDelete"

                LogSendManager.TrackEvent("CancelSelectAndDelete_OnOutputEvaluationPredictFileWithReason");
                observableSettingManager.IsSelectAndDelete = false;
                //  End Select and Delete mode
                return;
            }

            LogSendManager.TrackEvent("OnOutputEvaluationPredictFileWithReason");
            try
            {
                var ti = parameter as TrainingItem;
                var model = ti.Training;

                // 出力先のユーザ選択を出力
                var sfd = new SaveFileDialog();
                sfd.FilterIndex = 1; //初期位置
                sfd.Filter = Properties.Resources.IDS_OFD_CSVFilter;

                // ダイアログを表示する
                var result = sfd.ShowDialog();
                if (result != true) return;

                // ユーザの選択したファイルにコピー
                var exportFileName = sfd.FileName;
                // This file name differs from the plain prediction export; the rest of the flow is
                // the same.
                var evalOutputFileName = Path.Combine(model.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileWithReasonName);

                if (SodaGui.Utility.FileUtility.ExistsFile(evalOutputFileName))
                {
                    File.Copy(evalOutputFileName, exportFileName, true);
                }
                SodaGui.Utility.FileUtility.OpenFileDirectory(exportFileName);
            }
            catch
            {
                MsgBoxPresenter.ShowMessageBox(nameof(Properties.Resources.IDS_OutputEvaluatePredFile_Error), null, Properties.Resources.IDS_OutputEvaluatePredFile_Error);
            }
        }

        /// <summary>
        /// Enables the export with reasons only when the with-reason evaluation file exists under
        /// TrainingPath. A missing training, or an exception from the file check, gives false.
        /// </summary>
        private bool CanOutputEvaluationPredictFileWithReason(object parameter)
        {
            var canExec = true;

            Training training = null;
            TrainingItem ti = parameter as TrainingItem;
            if (ti != null)
            {
                training = ti.Training;
            }
            if (training == null) return false;

            var filePath = Path.Combine(training.TrainingPath, Properties.Resources.IDS_Evaluation_OutputFileWithReasonName);
            try
            {
                canExec = FileUtility.ExistsFile(filePath);
            }
            catch (System.Exception e)
            {
                Logger.Error($"[Error] CanCopyNewModel ErrorMessage = {e.Message}");
                canExec = false;
            }
            return canExec;
        }

        /// <summary>
        /// Enables the prediction history only when the training has at least one prediction. A
        /// parameter that is not a TrainingItem, a missing training, or any exception while reading
        /// Predictions leaves it disabled.
        /// </summary>
        private bool CanDispPdredictionHistrory(object parameter)
        {
            var canExec = true;
            canExec = false;

            try
            {
                Training training = null;
                TrainingItem ti = parameter as TrainingItem;
                if (ti != null)
                {
                    training = ti.Training;
                }
                if (training != null)
                {
                    canExec = training.Predictions.Count > 0;
                }
            }
            catch
            {
                canExec = false;
            }

            return canExec;
        }

        /// <summary>
        /// Shows a single-OK message box for the model folder and passes the model's TrainingPath
        /// as its last argument. Any exception is ignored without logging.
        /// </summary>
        private void OnDispModelFolder(object parameter)
        {
            try
            {
                // Block during "Select and Delete mode"
               
                if (observableSettingManager.IsSelectAndDelete)
                {
                    // Cancel "IsSelectedAndDelete"

                    LogSendManager.TrackEvent("CancelSelectAndDelete_DispModelFoleder");
                    // A click during select-and-delete mode only ends that mode.
                    observableSettingManager.IsSelectAndDelete = false;
                    //  End Select and Delete mode
                    return;
                }


                Training model = null;
                TrainingItem ti = parameter as TrainingItem;
                if (ti != null)
                {
                    model = ti.Training;
                }

                LogSendManager.TrackEvent("DispModelFoleder");

                MsgBoxPresenter.ShowMessageBox(
                    nameof(Properties.Resources.IDS_DispModelFolder_Message),
                        null, 
                    Properties.Resources.IDS_DispModelFolder_Message, null, MsgButtonStyle.OK, 
                      System.Windows.HorizontalAlignment.Center, 
                    MsgBoxTextColor.Black, 
                    null, null, true, true, true, false, 
                    null, 
                    model.TrainingPath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies a new title and description from the edit dialog, choosing the branch by the
        /// runtime type of lo. When both values equal the current ones it returns early, so there
        /// is no timestamp refresh, re-sort or log event.
        /// </summary>
        private void OnEditDecision(LearnObjectBase lo, string title, string description)
        {
            try
            {
                if (lo == null) return;

                if (lo is Training)
                {
                    // For a training, the edited entry is the active model item from
                    // GetActiveModel, not lo itself.
                    TrainingItem ti = GetActiveModel();
                    if (ti.Training != null)
                    {
                        if (ti.Name.Equals(title) && ti.Description.Equals(description)) return;

                        ti.Name = title;
                        ti.Description = description;
                        ti.Training.RefreshUpdateTime();
                        // The change is committed to the item. NameBackUp then takes the new
                        // title, so a later lost-focus comparison treats it as already saved.
                        ti.ItemPropertyChangeCommit();

                        ti.NameBackUp = title;
                    }
                    // Assigning the selection to itself runs its setter again with the edited
                    // item, and the re-sort then puts the renamed model in its place under the
                    // current evaluation order.
                    SelectedTrItem.SelectedTraining = SelectedTrItem.SelectedTraining;

                    SortModelItems(EvaluationType);

                    LogSendManager.TrackEvent("ModelEditConfirm");
                }
                else if (lo is DataSet)
                {
                    DataSet ds = lo as DataSet;
                    if (ds.Name.Equals(title) && ds.Description.Equals(description)) return;

                    ds.Name = title;
                    ds.Description = description;
                    ds.RefreshUpdateTime();
                    // Datasets refresh their update time and re-run the selection setter in the
                    // same way, then re-sort by the selected dataset order.
                    SelectedDatasetItem.SelectedDataset = SelectedDatasetItem.SelectedDataset;

                    SortDatasetItems(SelectedDatasetOrder);
                }
                else if (lo is DataInsight)
                {
                    DataInsight di = (DataInsight)lo;
                    if (di.Name.Equals(title) && di.Description.Equals(description)) return;

                    di.Name = title;
                    di.Description = description;
                    di.RefreshUpdateTime();

                    SelectedDataInsightItem.Selected = SelectedDataInsightItem.Selected;

                    SortDataInsightItems(SelectedDataInsightOrder);

                    // Insight name and description are set as log elements only for the
                    // InsightEditConfirm event. They are reset to empty right after so later
                    // events do not carry them.
                    LogSendManager.SetLogElement(LogKeyName.InsightName, title);
                    LogSendManager.SetLogElement(LogKeyName.InsightDescription, description);
                    LogSendManager.TrackEvent("InsightEditConfirm");

                    LogSendManager.SetLogElement(LogKeyName.InsightName, "");
                    LogSendManager.SetLogElement(LogKeyName.InsightDescription, "");

                }
            }
            catch (System.Exception e)
            {
                // A null message is replaced by an empty string before logging, and the user then
                // sees the project edit failed message.
                var retV = e.Message ?? string.Empty;
                Logger.Error($"[Error] ProjectViewerPageModel - OnEditDecision Error = '{retV}'");

                String message = Properties.Resources.IDS_ProjectViewer_ProjectEditFailed;
                MsgBoxPresenter.ShowMessageBox(nameof(Properties.Resources.IDS_ProjectViewer_ProjectEditFailed), null, message);
            }
        }

        /// <summary>
        /// Commits a folder rename when its name box loses focus.
        /// </summary>
        private void OnProjectNameLostFocus(object parameter)
        {
            try
            {
                var item = parameter as ModelListItem;
                var folder = item.ProjectItem;
                // An emptied name falls back to the last saved name. When the name equals the
                // backup, nothing is saved and the list is not re-sorted.
                if (folder.Name == string.Empty)
                {
                    folder.Name = folder.NameBackUp;
                }
                if (folder.Name.Equals(folder.NameBackUp)) return;

                // The backup is updated before saving, so the next focus loss with the same name
                // returns early.
                folder.NameBackUp = folder.Name;
                if (item != null)
                {
                    // The folder's project is saved through Model before the list is re-sorted.
                    Model.SaveProject(item.ProjectItem.Project, item.ProjectItem);
                }

                SortModelItems(EvaluationType);

                LogSendManager.TrackEvent("FolderNameChange");
            }
            catch
            {
                // Any failure is logged with an empty detail and no message is shown to the user.
                Logger.Error($"[Error] ModelSettingPageModel - OnProjectNameLostFocus Error = '{""}'");
            }
        }

        /// <summary>
        /// Commits an inline rename when a list entry loses focus. It uses the same backup-name
        /// pattern for trainings, datasets and data insights.
        /// </summary>
        private void OnLostFocus(object parameter)
        {
            try
            {
                if (parameter is TrainingItem)
                {
                    var item = (TrainingItem)parameter;
                    if (item.Training != null)
                    {
                        // An empty name is restored from NameBackUp. An unchanged name returns
                        // before the update time, sort order or log events are touched.
                        if (item.Name == string.Empty)
                        {
                            item.Name = item.NameBackUp;
                        }
                        if (item.Name.Equals(item.NameBackUp)) return;

                        item.NameBackUp = item.Name;
                        // A training rename only refreshes the update time here. A dataset rename,
                        // further down, calls Dataset.Save.
                        item.Training.RefreshUpdateTime();
                        SelectedTrItem.SelectedTraining = SelectedTrItem.SelectedTraining;

                        SortModelItems(EvaluationType);
                    }

                    // ModelNameChange is tracked whenever the name changed, and also when the item
                    // has no Training.
                    LogSendManager.TrackEvent("ModelNameChange");
                } 
                else if (parameter is DatasetItem)
                {
                    var item = parameter as DatasetItem;
                    if (item != null)
                    {
                        if (item.Name == string.Empty)
                        {
                            item.Name = item.NameBackUp;
                        }
                        if (item.Name.Equals(item.NameBackUp)) return;

                        item.NameBackUp = item.Name;
                        item.Dataset.Save();
                        SelectedDatasetItem.SelectedDataset = SelectedDatasetItem.SelectedDataset;

                        SortDatasetItems(SelectedDatasetOrder);
                    }
                }
                else if (parameter is DataInsightItem)
                {
                    var item = (DataInsightItem)parameter;
                    if (item.DataInsight != null)
                    {
                        if (item.Name == string.Empty)
                        {
                            item.Name = item.NameBackUp;
                        }
                        if (item.Name.Equals(item.NameBackUp)) return;

                        item.NameBackUp = item.Name;
                        item.DataInsight.RefreshUpdateTime();

                        SelectedDataInsightItem.Selected = SelectedDataInsightItem.Selected;

                        SortDataInsightItems(SelectedDataInsightOrder);
                    }
                    // The insight name is set only for the InsightNameEditConfirm event and then
                    // cleared. These log calls run even when the item has no DataInsight.
                    LogSendManager.SetLogElement(LogKeyName.InsightName, item.Name);
                    LogSendManager.TrackEvent("InsightNameEditConfirm");
                    LogSendManager.SetLogElement(LogKeyName.InsightName, "");

                }
            }
            catch
            {
            }
        }
     
        /// <summary>
        /// Handles a drop. The parameter is a pair: Item1 is the drop target entry and Item2 is the
        /// dragged item. Dropping onto a folder moves the item into that folder's project. Dropping
        /// onto any other entry moves it to the matching empty project as a top-level entry. The
        /// lists change only when MoveProject returns true.
        /// </summary>
        private void OnDrop(object parameter)
        {
            try
            {
                var tuple = parameter as Tuple<object, object>;
                if (tuple == null) { return; }
                var targetFolder = tuple.Item1 as ModelListItem;
                if (tuple.Item2 is TrainingItem)
                {
                    var item = tuple.Item2 as TrainingItem;
                    // Full training data is loaded first when it has not been fetched yet, so the
                    // core object is present for the move.
                    if (!item.Training.IsGetFullTrainingData) item.Training.LoadCoreObject();
                    if (targetFolder == null || item == null) return;

                    if (targetFolder.IsFolder)
                    {
                        if (item.MoveProject(targetFolder.ProjectItem.Project))
                        {
                            Model.ListRemoveLearnedItem(TrainingModelItemList, item);
                            targetFolder.AddModelListItem(item);

                            // After a move into a folder, every folder is closed and only the
                            // target is opened, so the moved item shows up there.
                            CloseAllFolder();
                            targetFolder.IsFolderOpen = true;
                        }
                    }
                    else
                    {
                        if (item.MoveProject(ModelEmptyProject))
                        {
                            Model.ListRemoveLearnedItem(TrainingModelItemList, item);
                            // Moved out of a folder, the item is wrapped in a new list entry and
                            // appended to the top-level training list.
                            TrainingModelItemList.Add(new ModelListItem(false, item, ModelListItemType.Training));
                        }
                    }

                    var model = ModelResultView.DataContext as ModelResultViewModel;
                    // The training list is re-sorted and DropModel is tracked even when
                    // MoveProject returned false.
                    SortModelItems(EvaluationType);

                    LogSendManager.TrackEvent("DropModel");
                }
                else if (tuple.Item2 is DatasetItem)
                {
                    var item = tuple.Item2 as DatasetItem;
                    if (item == null || targetFolder == null) return;
                    // Dataset drops load full dataset data only after the null checks, then follow
                    // the same folder or empty-project rule.
                    if (!item.Dataset.IsGetFullDatasetData) item.Dataset.LoadCoreObject();
                    if (targetFolder.IsFolder)
                    {
                        if (item.MoveProject(targetFolder.ProjectItem.Project))
                        {
                            Model.ListRemoveLearnedItem(DataSetItemList, item);
                            targetFolder.AddModelListItem(item);

                            CloseAllFolder();
                            targetFolder.IsFolderOpen = true;
                        }
                    }
                    else
                    {
                        if (item.MoveProject(DatasetEmptyProject))
                        {
                            Model.ListRemoveLearnedItem(DataSetItemList, item);
                            DataSetItemList.Add(new ModelListItem(false, item, ModelListItemType.Dataset));
                        }
                    }

                    SortDatasetItems(SelectedDatasetOrder);
                    LogSendManager.TrackEvent("DropDataset");
                }

                // This check is a separate if rather than an else-if. A dragged item matches at
                // most one of the three types, so at most one branch runs.
                if (tuple.Item2 is DataInsightItem)
                {
                    var item = (DataInsightItem)tuple.Item2;
                    if (targetFolder == null || item == null)
                    {
                        return;
                    }

                    if (targetFolder.IsFolder)
                    {
                        if (item.MoveProject(targetFolder.ProjectItem.Project))
                        {
                            Model.ListRemoveLearnedItem(DataInsightItemList, item);
                            targetFolder.AddModelListItem(item);

                            CloseAllFolder();
                            targetFolder.IsFolderOpen = true;
                            // The folder index logged is the last backslash-separated part of the
                            // project path. For example, a path ending in "\\insights\\3" logs
                            // "3".
                            string logKey = targetFolder.ProjectItem.Project.ProjectPath.Split(new[] { "\\" }, StringSplitOptions.None).LastOrDefault();
                            LogSendManager.SetLogElement(LogKeyName.InsightFolderIndex, logKey);
                        }
                    }
                    else
                    {
                        if (item.MoveProject(DataInsightEmptyProject))
                        {
                            Model.ListRemoveLearnedItem(DataInsightItemList, item);
                            DataInsightItemList.Add(new ModelListItem(false, item, ModelListItemType.DataInsight));
                            string logKey = (DataInsightEmptyProject.ProjectPath.Split(new[] { "\\" }, StringSplitOptions.None).LastOrDefault());
                            LogSendManager.SetLogElement(LogKeyName.InsightFolderIndex, logKey);
                        }
                        else
                        {
                            // A failed move to the empty insight project returns without
                            // re-sorting or tracking DropDataInsight. A failed move into a folder
                            // still re-sorts and tracks.
                            return;
                        }
                    }

                    SortDataInsightItems(SelectedDataInsightOrder);
                    LogSendManager.TrackEvent("DropDataInsight");
                }
            }
            catch (System.Exception e)
            {
                // Exceptions during a drop are only logged, and the lists keep whatever changes
                // were made before the failure.
                Logger.Error($"[Error] ModelSettingPageModel OnDrop Error='{e.Message}'");
            }
        }

        /// <summary>
        /// Flattens every item of one kind from all folder entries in the matching page list.
        /// Margin entries and entries of another type are skipped, as are items whose name is null.
        /// Any other type value returns an empty list.
        /// </summary>
        private List<ModelListItemBase> GetAllLearnedItem(ModelListItemType type)
        {
            var retList = new List<ModelListItemBase>();
            try
            {
                switch (type)
                {
                    case ModelListItemType.Training:
                        foreach (var pobj in TrainingModelItemList)
                        {
                            if (!pobj.IsMarginItem)
                            {
                                foreach (var mobj in pobj.ProjectLearnItems)
                                {
                                    // The type is checked on the folder entry, so each child of a
                                    // training entry is cast to TrainingItem.
                                    if (pobj.Type == ModelListItemType.Training)
                                    {
                                        var ti = mobj as TrainingItem;
                                        if (ti.Training.Name != null)
                                        {
                                            retList.Add(ti);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case ModelListItemType.Dataset:
                        foreach (var pobj in DataSetItemList)
                        {
                            if (!pobj.IsMarginItem)
                            {
                                foreach (var mobj in pobj.ProjectLearnItems)
                                {
                                    if (pobj.Type == ModelListItemType.Dataset)
                                    {
                                        var di = mobj as DatasetItem;
                                        // Datasets that fail the cast, or whose name is null, are
                                        // skipped.
                                        if (di != null && di.Dataset.Name != null)
                                        {
                                            retList.Add(di);
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case ModelListItemType.DataInsight:
                        foreach (var folderItem in DataInsightItemList)
                        {
                            if (!folderItem.IsMarginItem)
                            {
                                foreach (var item in folderItem.ProjectLearnItems)
                                {
                                    if (folderItem.Type == ModelListItemType.DataInsight)
                                    {
                                        var dii = item as DataInsightItem;
                                        if (dii != null)
                                        {
                                            // For insights a missing DataInsight is skipped
                                            // through the null-conditional, as is a null name.
                                            if (dii.DataInsight?.Name != null)
                                            {
                                                retList.Add(dii);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            catch (System.Exception e)
            {
                // On an exception the error is logged and the items gathered so far are still
                // returned.
                Logger.Error($"[Error] ModelSettingPageModel GetAllLearnedItem Error='{e.Message}'");
            }
            return retList;
        }
    }
}
