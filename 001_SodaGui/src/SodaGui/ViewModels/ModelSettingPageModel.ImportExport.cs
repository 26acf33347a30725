/*
 * Runs the page's import and export commands for trained models and datasets, switches the
 * selected model and the model, dataset and insight lists, decides whether the model-update and
 * dataset-output commands are enabled, and opens the training wizard from a dataset. Slow file
 * work (Model.ModelImport, ModelExport, DatasetExport) runs inside Task.Run while a wait spinner
 * is shown through the shared OverlayViewModel.Instance, and the outcome comes back to the UI as a
 * message box or an overlay dialog. Exports happen in two stages: the command only shows a
 * confirmation overlay, and the save dialog and the export itself run later from the delegate
 * handed to that overlay. The export and output commands first check
 * observableSettingManager.IsSelectAndDelete and, when it is set, only clear it and stop.
 */
using Microsoft.Win32;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.ViewModels.Overlay.License;
using SodaGui.Views;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.License;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SodaGui.ViewModels
{
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        #region モデル読込
        /// <summary>
        /// モデル読込
        /// </summary>
        /// <param name="parameter">コマンドに設定されたパラメーター</param>
        private async void OnModelImport(object parameter)
        {
            LogSendManager.TrackEvent("ModelImport");
            OverlayViewModel oModel = OverlayViewModel.Instance;
            // resultMsg and resultMsgID are set on every path that reaches the finally block once
            // the try has started, whether the model is null, adding succeeds, adding fails or an
            // exception is caught, so the closing message box always shows either success or
            // failure.
            string resultMsg = string.Empty;
            string resultMsgID = string.Empty;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "zipファイル|*.zip";
            ofd.FilterIndex = 1;
            // ShowDialog returns bool?, and GetValueOrDefault(false) treats both false and null as
            // a cancel.
            bool? ret = ofd.ShowDialog();
            if (!ret.GetValueOrDefault(false))
            {
                // 「キャンセル」時は、何もしない
                LogSendManager.TrackEvent("ModelImport_FileDialog_Cancel");
                return;
            }
            string importModelPath = ofd.FileName;
            try
            {
                WaitSpinnerView waitView = new WaitSpinnerView();
                //テストケース用に、プロセスごとに識別できる名前をつける
                waitView.Name += "_exportProcessing";
                WaitSpinnerViewModel waitVM = new WaitSpinnerViewModel();
                waitVM.Title = Properties.Resources.IDS_ModelImport_Progress;
                // No cancel delegate is passed, so nothing here stops ModelImport once it has
                // started; the spinner stays up until CloseOverlay after the result has been
                // handled.
                oModel.ShowOverlay(waitView, waitVM, VerticalAlignment.Center, HorizontalAlignment.Center, cancelDelegate: null, cancelable: true, showWindowBorder: Visibility.Visible);

                (var model, var dataset) = await Task.Run(() =>
                {
                    // This runs on a thread-pool thread so the UI thread can keep drawing the
                    // spinner; the chosen zip path is handed to ModelImport together with
                    // ModelEmptyProject and DatasetEmptyProject.
                    Model.ModelImport(importModelPath, this.ModelEmptyProject, this.DatasetEmptyProject,
                                      out Training importedModel, out DataSet importedDataset);

                    // Out values cannot leave the lambda directly, so they are packed into a Tuple
                    // and the awaiting code deconstructs Item1 into model and Item2 into dataset.
                    return new Tuple<Training, DataSet>
                    (
                        importedModel,
                        importedDataset
                    );
                });

                // A null model is the failure case checked here; a null dataset on its own does
                // not stop the model from being added.
                if (model == null)
                {
                    resultMsg = Properties.Resources.IDS_ModelImport_Failed;
                    resultMsgID = "IDS_ModelImport_Failed";
                }
                else
                {
                    // The names of all trained models already listed are gathered so that
                    // StringUtility.GetUniqueName can compare the imported name against them; the
                    // name it returns replaces the imported one before the model is added.
                    IEnumerable<string> itemNames = GetAllLearnedItem(ModelListItemType.Training).Select(tm => tm.Name);
                    model.Name = StringUtility.GetUniqueName(model.Name, itemNames);
                    model.RefreshUpdateTime();
                    //モデルの追加
                    if (AddTrainignModel(model))
                    {
                        // Success is reported as soon as the model is added, whether or not the
                        // dataset step below succeeds.
                        resultMsg = Properties.Resources.IDS_ModelImport_Complete;
                        resultMsgID = "IDS_ModelImport_Complete";
                        // The dataset is linked only when AddDatasetItem returns true; otherwise
                        // the model keeps no BaseDataset and the dataset's CreateTrainingPaths is
                        // left unchanged.
                        if (dataset != null)
                        {
                            //Datasetリストに無ければ追加処理
                            if (AddDatasetItem(dataset))
                            {
                                // The link goes both ways: the model records its BaseDataset and
                                // the source folder name, and the dataset records the model's
                                // TrainingPath in CreateTrainingPaths.
                                model.BaseDataset = dataset;
                                model.SourceDatasetPathName = FileUtility.GetFileName(dataset.DatasetPath);
                                dataset.CreateTrainingPaths.Add(model.TrainingPath);
                            }
                        }
                    }
                    else
                    {
                        resultMsg = Properties.Resources.IDS_ModelImport_Failed;
                        resultMsgID = "IDS_ModelImport_Failed";
                    }
                }

                // 処理中画面非表示
                oModel.CloseOverlay();
            }
            catch (Exception ex)
            {
                // Any exception from the spinner setup, the import or the list updates ends up
                // here; the message is logged and the result becomes the failure text.
                string errorMsg = ex.Message ?? string.Empty;
                Logger.Error(string.Format(@"[Error] OnModelImport ErrorMessage = '{0}'", errorMsg));
                resultMsg = Properties.Resources.IDS_ModelImport_Failed;
                resultMsgID = "IDS_ModelImport_Failed";
            }
            finally
            {
                // 処理結果メッセージ表示
                MsgBoxPresenter.ShowMessageBox(resultMsgID, null, resultMsg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
            }
        }
        #endregion

        #region モデル書き出し
        /// <summary>
        /// モデル書き出し
        /// </summary>
        /// <param name="parameter">コマンドに設定されたパラメーター</param>
        private void OnModelExport(object parameter)
        {
            // While select-and-delete mode is active, calling export only leaves that mode, and no
            // export starts on this call.
            if (observableSettingManager.IsSelectAndDelete)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_ModelExport");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }
            LogSendManager.TrackEvent("ModelExport");
            OverlayViewModel oModel = OverlayViewModel.Instance;
            try
            {
                // The command parameter is expected to be a TrainingItem, and its Training is the
                // model that gets exported.
                var param = parameter as TrainingItem;
                var model = param.Training;
                // A new GUID is made for each export command; it is passed to ModelExport and
                // attached to the completion log event.
                string exportID = Guid.NewGuid().ToString();
                var confirmationMsg = Properties.Resources.IDS_ModelExport_ConfirmMsg;

                // ダイアログの「はい」選択時イベント
                MsgResultDelegate msgResultDelegate = new MsgResultDelegate(async (MsgResultState state, object re_param) =>
                {
                    // This delegate runs when the user answers the confirmation overlay built at
                    // the end of the method; any answer other than OK ends the export before a
                    // file is chosen.
                    if (state != MsgResultState.OK)
                    {
                        return;
                    }

                    string resultMsg = string.Empty;
                    //保存先の選択
                    SaveFileDialog ofd = new SaveFileDialog();

                    // The suggested name joins the file-name part of TrainingPath and the model
                    // name. For example, if FileUtility.GetFileName returns 'T01' and the model is
                    // named 'Sales', the dialog suggests 'T01_Sales.zip'.
                    ofd.FileName = $"{FileUtility.GetFileName(model.TrainingPath)}_{model.Name}.zip";
                    ofd.Filter = "zipファイル|*.zip";
                    ofd.FilterIndex = 1;
                    bool? ret = ofd.ShowDialog();
                    // Cancelling here only logs an event; the spinner has not been shown yet, so
                    // there is nothing to close.
                    if (!ret.GetValueOrDefault(false))
                    {
                        LogSendManager.TrackEvent("ModelExport_FileDialog_Cancel");
                        return;
                    }
                    string savePath = ofd.FileName;

                    WaitSpinnerView waitView = new WaitSpinnerView();
                    //テストケース用に、プロセスごとに識別できる名前をつける
                    waitView.Name += "_exportProcessing";
                    WaitSpinnerViewModel waitVM = new WaitSpinnerViewModel();
                    waitVM.Title = Properties.Resources.IDS_ModelExport_Progress;
                    oModel.ShowOverlay(waitView, waitVM, VerticalAlignment.Center, HorizontalAlignment.Center, cancelDelegate: null, cancelable: true, showWindowBorder: Visibility.Visible);

                    // ModelExport receives this list and may append problem paths to it; it is
                    // shared with the background task and read only after the await.
                    List<string> errorPathList = new List<string>();
                    var retExport = await Task.Run(() =>
                    {
                        // re_param is the value ExportMsgViewModel passes back with the OK state.
                        // It is cast to bool, so a value that is not a bool throws inside this
                        // delegate, and it is then forwarded unchanged to ModelExport.
                        return Model.ModelExport(model, savePath, errorPathList, exportID, (bool)re_param);
                    });
                    // Duplicates are removed so each problem path appears once in the caution
                    // dialog; for example, [a, b, a] becomes [a, b].
                    errorPathList = errorPathList.Distinct().ToList();
                    // The spinner is closed whether ModelExport returned true or false, and before
                    // either result dialog is shown.
                    oModel.CloseOverlay();

                    if (retExport)
                    {
                        // The export ID is set as a log element just before the
                        // ModelExport_Complete event and reset to an empty string just after it.
                        LogSendManager.SetLogElement(LogKeyName.ModelExportIDFrom, exportID);
                        LogSendManager.TrackEvent("ModelExport_Complete");
                        LogSendManager.SetLogElement(LogKeyName.ModelExportIDFrom, "");
                        // A successful export that still reported problem paths shows the caution
                        // overlay, which gets savePath and the paths, in place of the completion
                        // message; the folder-open button is offered only when no paths were
                        // reported.
                        if (errorPathList.Any())
                        {
                            ModelExportCautionDialogView dialog = new ModelExportCautionDialogView();
                            ModelExportCautionDialogViewModel vm = new ModelExportCautionDialogViewModel(savePath, errorPathList);
                            oModel.ShowOverlay(dialog, vm, VerticalAlignment.Center, HorizontalAlignment.Center, cancelDelegate: null, cancelable: true, showWindowBorder: Visibility.Visible);
                        }
                        else
                        {
                            resultMsg = Properties.Resources.IDS_ModelExport_CompleteMsg;
                            // The two trailing resource texts label the buttons, and the callback
                            // opens the folder of savePath only for the OK result.
                            MsgBoxPresenter.ShowMessageBox(
                                "IDS_ModelExport_CompleteMsg",
                                null,
                                resultMsg,
                                (MsgResultState compstate, object compparam) =>
                                {
                                    if (compstate == MsgResultState.OK)
                                    {
                                        FileUtility.OpenFileDirectory(savePath);
                                    }
                                },
                                MsgButtonStyle.OKCancel,
                                HorizontalAlignment.Center,
                                MsgBoxTextColor.Black,
                                Properties.Resources.IDS_ModelExport_FolderOpen,
                                Properties.Resources.IDS_DialogClose);
                        }
                    }
                    else
                    {
                        // A false result from ModelExport gives the failure message and no caution
                        // dialog, even if errorPathList has entries.
                        resultMsg = Properties.Resources.IDS_ModelExport_FailedMsg;
                        MsgBoxPresenter.ShowMessageBox("IDS_ModelExport_FailedMsg", null, resultMsg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                    }
                });

                // msgResultDelegate is handed to ExportMsgViewModel together with the confirmation
                // text and two option texts; nothing else in this method starts the export.
                ExportMsgView msgView = new ExportMsgView();
                ExportMsgViewModel msgVM = new ExportMsgViewModel(msgResultDelegate, confirmationMsg, Properties.Resources.IDS_ModelExport_AllFie, Properties.Resources.IDS_ModelExport_LearnModelOnly);
                oModel.ShowOverlay(msgView, msgVM, VerticalAlignment.Center, HorizontalAlignment.Center, cancelDelegate: null, cancelable: true, showWindowBorder: Visibility.Visible);
            }
            catch (Exception ex)
            {
                // This catch covers only reading the parameter and building the confirmation
                // overlay; the delegate body runs later, outside this try.
                string errorMsg = ex.Message ?? string.Empty;
                Logger.Error(string.Format(@"[Error] OnModelExport ErrorMessage = '{0}'", errorMsg));
                string resultMsg = Properties.Resources.IDS_ModelExport_FailedMsg;
                MsgBoxPresenter.ShowMessageBox("IDS_ModelExport_FailedMsg", null, resultMsg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
            }
        }
        #endregion

        #region モデルの切替
        /// <summary>
        /// モデルの切替
        /// </summary>
        /// <param name="obj">切り替え後モデル</param>
        /// <param name="tabIndex">表示するタブ</param>
        /// <param name="fromTabIndex">遷移前のタブ</param>
        private void SelectModelChangeEventFromTab(object obj, int tabIndex, int fromTabIndex)
        {
            try
            {
                // obj may be a single Training or a Tuple of two Trainings, and for a tuple Item1
                // decides which model becomes active. Any other type leaves the path empty and
                // skips the list selection.
                string updateSourcePath = string.Empty;
                if (obj is Training)
                {
                    updateSourcePath = (obj as Training).TrainingPath;
                }
                else if (obj is Tuple<Training, Training>)
                {
                    updateSourcePath = (obj as Tuple<Training, Training>).Item1.TrainingPath;
                }
                if (string.IsNullOrEmpty(updateSourcePath) == false)
                {
                    // Models are matched by FileUtility.GetFileName of their TrainingPath rather
                    // than by reference, so a Training that is not the listed instance still finds
                    // its entry; FirstOrDefault takes the first match.
                    var ti = GetAllLearnedItem(ModelListItemType.Training).FirstOrDefault(item => FileUtility.GetFileName((item as TrainingItem).Training.TrainingPath).Equals(FileUtility.GetFileName(updateSourcePath))) as TrainingItem;
                    // Nothing changes when no entry matches or when the match is already selected,
                    // so SetActiveModel and the folder reset are not run again for the current
                    // model.
                    if (ti != null && SelectedTrItem.SelectedTraining != ti.Training)
                    {
                        SetActiveModel(ti);
                        if (ti.IsNoParentTrainingItem)
                        {
                            //親データセットなしの場合フォルダを閉じます。
                            CloseAllFolder();
                        }
                        else
                        {
                            // All folders are closed first, then only the first ModelListItem
                            // whose ProjectLearnItems contains the item is opened, so at most one
                            // folder is open afterwards.
                            CloseAllFolder();
                            foreach (ModelListItem item in TrainingModelItemList)
                            {
                                if (item.ProjectLearnItems.Contains(ti))
                                {
                                    item.IsFolderOpen = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // タブの切替
                if (tabIndex == 1 && fromTabIndex == 5)
                {
                    // When moving from tab 5 to tab 1, a tuple hands its second Training to the
                    // influence tabs and a single Training hands itself. For example, obj = (A, B)
                    // activates A in the list above and prepares the influence tabs with B; an obj
                    // of neither type changes no tab here.
                    if (obj is Tuple<Training, Training>)
                    {
                        //比較モードから遷移の場合は、比較モデルの影響総数タブ・影響分析タブを準備する
                        ModelResultViewModel.ChangeInfluenceTabFromCompareTab((obj as Tuple<Training, Training>).Item2);
                    }
                    else if (obj is Training)
                    {
                        //比較モードから遷移の場合は、通常の影響総数タブ・影響分析タブを準備する
                        ModelResultViewModel.ChangeInfluenceTabFromCompareTab(obj as Training);
                    }
                }
                else if (tabIndex == 0 && fromTabIndex == 5)
                {
                    //比較モードから遷移の場合は、サマリータブの上部領域を準備する
                    ModelResultViewModel.ChangeSummaryTabFromCompareTab((obj as Tuple<Training, Training>).Item2);
                }
                else
                {
                    //直接指定
                    ModelResultViewModel.SelectedTabIndex = tabIndex;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so any selection change made before the failure
                // stays in place.
                Logger.Error($"[Error] SelectModelChangeEventFromTab ErrorMessage = {ex.Message}");
            }
        }

        /// <summary>
        /// データセット上でのモデルの切替
        /// </summary>
        /// <param name="ti">切替後モデル</param>
        private void SelectModelChangeEventFromDataset(TrainingItem ti)
        {
            // The result view is reset to its first tab whenever a model is picked from the
            // dataset side, and only if the result view model exists.
            if (ModelResultViewModel != null)
            {
                ModelResultViewModel.SelectedTabIndex = 0;
            }
            if (IsFavoriteMode)
            {
                IsFavoriteMode = false;
            }
            // SetActiveModel is called only for a different model, and the folder reset follows
            // only when it returns true; picking the model that is already selected skips both.
            if (SelectedTrItem.SelectedTraining != ti.Training)
            {
                if (SetActiveModel(ti))
                {
                    if (ti.IsNoParentTrainingItem)
                    {
                        //親データセットなしの場合フォルダを閉じます。
                        CloseAllFolder();
                    }
                    else
                    {
                        CloseAllFolder();
                        foreach (ModelListItem item in TrainingModelItemList)
                        {
                            if (item.ProjectLearnItems.Contains(ti))
                            {
                                item.IsFolderOpen = true;
                                break;
                            }
                        }
                    }
                }
            }

            // These lines run whether or not the selection changed, so the list always ends on the
            // trained-model view with favorite mode off and IsFavoriteCheckEnable re-announced.
            IsFavoriteMode = false;
            CurrentModelListType = ModelListItemType.Training;
            NotifyPropertyChanged(nameof(IsFavoriteCheckEnable));
        }

        /// <summary>
        /// The checks run in a fixed order and the first one that applies decides: no Training,
        /// timeline prediction, data combine, created from a dataset, then whether the data file
        /// exists. Every false result except a missing Training also sets
        /// ModelUpdateDisableToolTipText to the text for that reason.
        /// </summary>
        private bool CanModelUpdate(object parameter)
        {
            var canResult = true;
            canResult = true;
            try
            {
                Training training = null;
                var param = parameter as TrainingItem;
                if (param != null)
                {
                    training = param.Training;
                }

                if (training == null)
                    return false;
                // Timeline models are refused before the data-combine and dataset checks, so a
                // timeline model that also uses data combine shows the timeline text.
                if (training.PredictionType == PredictionType.TimelinePrediction)//タイムライン予測データセットにて生成したモデル
                {
                    ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableContextMenuText_Timeline;
                    return false;
                }
                if (training.IsUseDataCombine)//データ結合にて生成したモデルのデータ
                {
                    ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableContextMenuText_DataCombine;
                    return false;
                }
                else if (training.IsCreateFromDataset)//作成済みデータセットから生成したモデルの場合データに不備がある可能性がある
                {
                    ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableContextMenuText_Dataset;
                    return false;
                }
                else if (training.IsModelUpdateModel)//モデルアップデートの場合は最新の学習データを參照する
                {
                    string learnTrainingDataPath = string.Empty;
                    // For model-update models, the file that must exist depends on EvalDataPolisy:
                    // with RangePickingEvalData it is the output file under the model's own
                    // TrainingPath; otherwise it is OriginalTrainingDataPath when that is set, or
                    // else TrainingDataPath. For example, an empty OriginalTrainingDataPath and a
                    // TrainingDataPath of 'x.csv' means 'x.csv' is checked.
                    if (training.EvalDataPolisy == DataProcPolicyIDs.RangePickingEvalData)
                    {
                        // Path.Combine joins TrainingPath, the folder from
                        // GetExportModelUpdateAllPath and the output file name into a single path.
                        learnTrainingDataPath = Path.Combine(training.TrainingPath, FileUtility.GetExportModelUpdateAllPath(), Properties.Resources.IDS_ModelUpdate_AllOutputFileName);
                    }
                    else
                    {
                        learnTrainingDataPath = String.IsNullOrEmpty(training.OriginalTrainingDataPath) ? training.TrainingDataPath : training.OriginalTrainingDataPath;
                    }
                    if (FileUtility.ExistsFile(learnTrainingDataPath) == false)
                    {
                        ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableContextMenuText_NotFoundData;
                        return false;
                    }
                }
                else if (FileUtility.ExistsFile(training.TrainingDataPath) == false && FileUtility.ExistsFile(training.OriginalTrainingDataPath) == false)
                {
                    //モデルアップデートではない場合通常通りの処理
                    ModelUpdateDisableToolTipText = Properties.Resources.IDS_ModelUpdateDisableContextMenuText_NotFoundData;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A check that throws, such as a failing file lookup, disables the command instead
                // of letting the exception escape.
                Logger.Error($"[Error] CanModelUpdate ErrorMessage = {ex.Message}");
                return false;
            }
            // Reaching this line means no check refused the update: a model-update model passes
            // when its chosen file exists, and any other model passes when at least one of
            // TrainingDataPath and OriginalTrainingDataPath exists.
            return canResult;
        }

        protected void OnModelDatasetChange(object parameter)
        {
            // The parameter is the key string of the list to show; a null or non-string parameter
            // returns before favorite mode is touched.
            string paramString = parameter as string;
            if (paramString == null)
            {
                return;
            }

            IsFavoriteMode = false;

            #region モデル・データセットタブの切替
            // A key that matches no case only clears favorite mode, re-announces
            // IsFavoriteCheckEnable and shows in-app help; the list type stays as it was.
            switch (paramString)
            {
                case "Model":
                    CurrentModelListType = ModelListItemType.Training;
                    //リボン情報の更新
                    SortModelItems(EvaluationType);
                    // パフォーマンスのスクロールを調整
                    if (ModelResultView.DataContext is ModelResultViewModel mrvm)
                    {
                        mrvm.ResetTabScrolls();
                    }
                    // The model list sends the selected Training's info to the log manager, while
                    // the dataset and insight lists clear that info.
                    LogSendManager.SetModelInfoLog(SelectedTrItem.SelectedTraining, false);
                    LogSendManager.TrackEvent("ModelDatasetChange_Model");
                    break;
                case "DataSet":
                    CurrentModelListType = ModelListItemType.Dataset;
                    if (SelectedDatasetItem.SelectedDataset != null)
                    {
                        // Assigning the current dataset to itself calls the setter again for the
                        // selection already held, without changing which dataset is selected.
                        SelectedDatasetItem.SelectedDataset = SelectedDatasetItem.SelectedDataset;
                    }

                    // パフォーマンスのスクロールを調整
                    if (DatasetResultView.DataContext is DatasetResultViewModel drvm)
                    {
                        drvm.ResetTabScrolls();
                    }

                    // SettingManager.IsDispDatasetPopup records that the popup has been shown;
                    // once it is true, later switches to this list skip the popup.
                    if (SettingManager.IsDispDatasetPopup == false)
                    {
                        //初回のみデータセットのポップアップを表示する
                        IsShowDatasetPopup = true;
                        SettingManager.IsDispDatasetPopup = true;
                    }
                    //リボン情報の更新
                    SortDatasetItems(SelectedDatasetOrder);
                    LogSendManager.ClearModelLogInfo();
                    LogSendManager.TrackEvent("ModelDatasetChange_Dataset");
                    break;
                case "DataInsight":
                    CurrentModelListType = ModelListItemType.DataInsight;
                    if (SelectedDataInsightItem.Selected != null)
                    {
                        // As with the dataset list, the held selection is assigned to itself so
                        // the setter runs again for it.
                        SelectedDataInsightItem.Selected = SelectedDataInsightItem.Selected;
                    }

                    // パフォーマンスのスクロールを調整
                    if (DataInsightResultView.DataContext is DataInsightResultViewModel divm)
                    {
                        divm.ResetTabScrolls();
                    }

                    //ソートを有効化
                    SortDataInsightItems(SelectedDataInsightOrder);

                    LogSendManager.ClearModelLogInfo();
                    LogSendManager.TrackEvent("ModelDatasetChange_Insight");
                    break;
            }
            #endregion

            // IsFavoriteCheckEnable is re-announced after the list type has changed and
            // IsFavoriteMode has been cleared.
            NotifyPropertyChanged(nameof(IsFavoriteCheckEnable));
 
            //アプリ内ヘルプ表示
            InAppHelpPresenter.ShowInAppHelp(this);
        }
        #endregion

        #region モデルの作成
        private void OnCreateDatasetModel()
        {
            LogSendManager.TrackEvent("OnCreateDatasetModel");

            // A null UsedFeatureInfo counts as missing permission, and because || short-circuits,
            // HasLicensedPermission is not called on null; in either case the license error
            // overlay is shown and the wizard does not open.
            if (SettingManager.UsedFeatureInfo == null || SettingManager.UsedFeatureInfo.HasLicensedPermission((uint)PermissionFlagIDs.MLRS_TRAINING_WITH_DATASET) == false)
            {
                OverlayViewModel licenseOverlay = OverlayViewModel.Instance;

                LicenseErrorMsgView errorDialog = new LicenseErrorMsgView();
                LicenseErrorMsgViewModel licenseErrorMsgModelVM = new LicenseErrorMsgViewModel();
                licenseErrorMsgModelVM.Text = Properties.Resources.IDS_LicenseError_NoExecuteCreateDataset;
                licenseOverlay.ShowOverlay(errorDialog, licenseErrorMsgModelVM, VerticalAlignment.Center, HorizontalAlignment.Center, cancelDelegate: null, cancelable: true, showWindowBorder: Visibility.Visible);
                return;
            }

            // The dataset currently selected in the dataset list becomes the wizard's source.
            DataSet ds = SelectedDatasetItem.SelectedDataset;
            //学習設定画面へ遷移
            TrainingWizardView view = new TrainingWizardView();
            // The names of all existing trained models are handed to the wizard together with
            // ModelEmptyProject and the dataset.
            List<string> modelNameList = new List<string>();
            GetAllLearnedItem(ModelListItemType.Training).ForEach(tm =>
            {
                modelNameList.Add(tm.Name);
            });

            TrainingWizardViewModel vm = new TrainingWizardViewModel(this.ModelEmptyProject, ds, modelNameList);
            // LearningSuccess is subscribed to the wizard's CompleteEvent, and OverlayClosed to
            // the shared overlay's CloseDelegete, before the overlay is shown, so both handlers
            // are in place before the user can act.
            vm.CompleteEvent += this.LearningSuccess;

            OverlayViewModel oModel = OverlayViewModel.Instance;
            oModel.CloseDelegete += OverlayClosed;
            // The wizard fills the window with Stretch alignment and is shown with cancelable set
            // to false.
            oModel.ShowOverlay(view, vm, VerticalAlignment.Stretch, HorizontalAlignment.Stretch, cancelDelegate: null, cancelable: false, showWindowBorder: Visibility.Visible);
        }
        #endregion

        #region 作成データセットの取り出し
        /// <summary>
        /// 作成データセットファイルの取り出し
        /// </summary>
        /// <param name="parameter">コマンドに設定されたパラメーター</param>
        private void OnOutputCreatedDataset(object parameter)
        {
            if (observableSettingManager.IsSelectAndDelete)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_OnOutputCreatedDataset");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }
            LogSendManager.TrackEvent("OnOutputCreatedDataset");
            try
            {
                // A missing parameter, or one that is not a DatasetItem, ends the command without
                // any message.
                var param = parameter as DatasetItem;
                if (param == null)
                {
                    return;
                }
                var ds = param.Dataset;

                // ファイルの保存
                SaveFileDialog ofd = new SaveFileDialog();
                ofd.FilterIndex = 1;
                ofd.Filter = Properties.Resources.IDS_OFD_CSVFilter;

                bool? ret = ofd.ShowDialog();
                if (!ret.GetValueOrDefault(false))
                {
                    return;
                }
                // The copy's source is always the dataset's output file under DatasetPath; the CSV
                // path the user chooses only names the copy.
                string srcPath = Path.Combine(ds.DatasetPath, Properties.Resources.IDS_Dataset_OutputFileName);
                string savePath = ofd.FileName;
                if (FileUtility.ExistsFile(srcPath))
                {
                    // The third argument is true, so any existing file at savePath is replaced.
                    File.Copy(srcPath, savePath, true);
                }
                // The folder of savePath is opened once the copy step is done.
                FileUtility.OpenFileDirectory(savePath);
            }
            catch
            {
                // Any failure in the dialog, the copy or the folder opening shows the output error
                // message; the exception itself is not logged.
                MsgBoxPresenter.ShowMessageBox("IDS_OutputEvaluatePredFile_Error", null, Properties.Resources.IDS_OutputEvaluatePredFile_Error, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true, true, false, null, "", "", "", "", false, true);
            }
        }

        /// <summary>
        /// 作成データセットファイルの取り出し可
        /// </summary>
        /// <param name="parameter">コマンドに設定されたパラメーター</param>
        private bool CanOutputCreatedDataset(object parameter)
        {
            var canResult = true;
            DataSet ds = null;
            var param = parameter as DatasetItem;
            if (param != null)
            {
                ds = param.Dataset;
            }
            // Without a DatasetItem that carries a DataSet, the command is disabled.
            if (ds == null)
                return false;

            // The command is enabled only when the output file exists at the same path
            // OnOutputCreatedDataset copies from, and a lookup that throws disables it.
            string srcPath = Path.Combine(ds.DatasetPath, Properties.Resources.IDS_Dataset_OutputFileName);
            try
            {
                canResult = FileUtility.ExistsFile(srcPath);
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format(@"[Error] CanCopyNewModel ErrorMessage = {0}", ex.Message));
                canResult = false;
            }
            return canResult;
        }
        #endregion

        #region データセット書き出し
        /// <summary>
        /// データセットの書き出し処理
        /// </summary>
        /// <param name="parameter">コマンドに設定されたパラメーター</param>
        private void OnExportDataset(object parameter)
        {
            // As with model export, in select-and-delete mode this call only cancels that mode.
            if (observableSettingManager.IsSelectAndDelete)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_OnExportDataset");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }
            LogSendManager.TrackEvent("OnExportDataset");
            OverlayViewModel oModel = OverlayViewModel.Instance;
            try
            {
                var param = parameter as DatasetItem;
                var dt = param.Dataset;
                // exportID is passed to DatasetExport, but unlike in model export it is not set as
                // a log element around the completion event.
                string exportID = Guid.NewGuid().ToString();

                // ダイアログの「はい」選択時イベント
                MsgResultDelegate msgResultDelegate = new MsgResultDelegate(async (MsgResultState state, object re_param) =>
                {
                    // Only an OK answer from the confirmation overlay goes on to the save dialog.
                    if (state != MsgResultState.OK)
                    {
                        return;
                    }

                    string resultMsg = string.Empty;
                    //保存先の選択
                    SaveFileDialog ofd = new SaveFileDialog();

                    // The suggested name is built like the model one, from GetFileName of
                    // DatasetPath and the dataset name; for example, 'D01' and 'Sales' give
                    // 'D01_Sales.zip'.
                    ofd.FileName = $"{FileUtility.GetFileName(dt.DatasetPath)}_{dt.Name}.zip";
                    ofd.Filter = "zipファイル|*.zip";
                    ofd.FilterIndex = 1;
                    bool? ret = ofd.ShowDialog();
                    if (!ret.GetValueOrDefault(false))
                    {
                        LogSendManager.TrackEvent("DatasetExport_FileDialog_Cancel");
                        return;
                    }
                    string savePath = ofd.FileName;

                    WaitSpinnerView waitView = new WaitSpinnerView();
                    //テストケース用に、プロセスごとに識別できる名前をつける
                    waitView.Name += "_exportProcessing";
                    WaitSpinnerViewModel waitVM = new WaitSpinnerViewModel();
                    waitVM.Title = Properties.Resources.IDS_ModelExport_Progress;
                    oModel.ShowOverlay(waitView, waitVM, VerticalAlignment.Center, HorizontalAlignment.Center, cancelDelegate: null, cancelable: true, showWindowBorder: Visibility.Visible);

                    List<string> errorPathList = new List<string>();
                    var retExport = await Task.Run(() =>
                    {
                        // re_param is cast to bool and forwarded to DatasetExport, which receives
                        // errorPathList and may append problem paths to it.
                        return Model.DatasetExport(dt, savePath, errorPathList, exportID, (bool)re_param);
                    });
                    // Duplicate paths are removed and the spinner is closed before any result is
                    // shown, in the same order as in model export.
                    errorPathList = errorPathList.Distinct().ToList();
                    oModel.CloseOverlay();

                    if (retExport)
                    {
                        LogSendManager.TrackEvent("DatasetExport_Complete");
                        // Problem paths replace the completion message with the same
                        // ModelExportCautionDialogView that model export uses, built from savePath
                        // and the paths.
                        if (errorPathList.Any())
                        {
                            ModelExportCautionDialogView dialog = new ModelExportCautionDialogView();
                            ModelExportCautionDialogViewModel vm = new ModelExportCautionDialogViewModel(savePath, errorPathList);
                            oModel.ShowOverlay(dialog, vm, VerticalAlignment.Center, HorizontalAlignment.Center, cancelDelegate: null, cancelable: true, showWindowBorder: Visibility.Visible);
                        }
                        else
                        {
                            resultMsg = Properties.Resources.IDS_DatasetExport_CompleteMsg;
                            MsgBoxPresenter.ShowMessageBox(
                                "IDS_DatasetExport_CompleteMsg",
                                null,
                                resultMsg,
                                (MsgResultState compstate, object compparam) =>
                                {
                                    if (compstate == MsgResultState.OK)
                                    {
                                        FileUtility.OpenFileDirectory(savePath);
                                    }
                                },
                                MsgButtonStyle.OKCancel,
                                HorizontalAlignment.Center,
                                MsgBoxTextColor.Black,
                                Properties.Resources.IDS_ModelExport_FolderOpen,
                                Properties.Resources.IDS_DialogClose);
                        }
                    }
                    else
                    {
                        resultMsg = Properties.Resources.IDS_DatasetExport_FailedMsg;
                        MsgBoxPresenter.ShowMessageBox("IDS_DatasetExport_FailedMsg", null, resultMsg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
                    }
                });

                ExportMsgView msgView = new ExportMsgView();
                // The dataset confirmation uses the same ExportMsgView as model export but with
                // the dataset confirmation text and the IDS_DatasetExport_AllFile and
                // IDS_DatasetExport_DatasetOnly option texts.
                ExportMsgViewModel msgVM = new ExportMsgViewModel(msgResultDelegate, Properties.Resources.IDS_DatasetExport_ConfirmMsg, Properties.Resources.IDS_DatasetExport_AllFile, Properties.Resources.IDS_DatasetExport_DatasetOnly);
                oModel.ShowOverlay(msgView, msgVM, VerticalAlignment.Center, HorizontalAlignment.Center, cancelDelegate: null, cancelable: true, showWindowBorder: Visibility.Visible);
            }
            catch (Exception ex)
            {
                // As in OnModelExport, only exceptions from the setup are caught here; the
                // delegate body runs later, outside this try.
                string errorMsg = ex.Message ?? string.Empty;
                Logger.Error(string.Format(@"[Error] OnExportDataset ErrorMessage = '{0}'", errorMsg));
                string resultMsg = Properties.Resources.IDS_DatasetExport_FailedMsg;
                MsgBoxPresenter.ShowMessageBox("IDS_DatasetExport_FailedMsg", null, resultMsg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black);
            }
        }
        #endregion
    }
}
