/*
 * Handles the model settings page's dataset and data insight commands, plus the favorite toggle
 * shared by the training, dataset and insight lists. Imports read a zip on a background task, give
 * the result a name unique among existing items, add it, and report the outcome in one message
 * box. Copying a dataset or reusing its processing steps opens a wizard overlay after a license
 * permission check. Insight export first asks whether to include all files, then saves a zip and
 * reports any files that failed. Most click handlers first check
 * observableSettingManager.IsSelectAndDelete, and when it is set they only clear it and stop.
 */
using log4net;
using SodaGui.Models;
using SodaGui.Properties;
using SodaRes = SodaGui.Properties.Resources;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.ViewModels.Overlay.Dataset;
using SodaGui.ViewModels.Overlay.License;
using SodaGui.Views;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.Dataset;
using SodaGui.Views.Overlay.License;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SodaGui.ViewModels
{
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        #region プロパティ

        #endregion

        #region データセット

        /// <summary>
        /// データセット追加メニュークリック
        /// </summary>
        /// <param name="parameter"></param>
        private async void OnImportDataset(object parameter)
        {
            LogSendManager.TrackEvent(nameof(OnImportDataset));

            OverlayViewModel overlay = OverlayViewModel.Instance;

            // Both strings are filled on every path past the file dialog, because the finally
            // block below shows them in a message box.
            string resultMsg = string.Empty;
            string resultMsgID = string.Empty;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog()
            {
                Filter = "zipファイル|*.zip",
                FilterIndex = 1,
            };
            // ShowDialog returns a nullable bool, so both false and null count as a cancel;
            // returning here, before the try, means no message box is shown.
            if (dlg.ShowDialog() != true)
            {
                LogSendManager.TrackEvent("DatasetImport_FileDialog_Cancel");
                return;
            }
            string importModelPath = dlg.FileName;
            try
            {
                //プログレスバーインスタンス生成
                var waitSpin = new WaitSpinnerView();
                var waitSpinVM = new WaitSpinnerViewModel();
                waitSpin.Name += "_exportProcessing";
                waitSpinVM.Title = Resources.IDS_ModelImport_Progress;

                //ここに待機中のオーバーレイ処理を書く
                overlay.ShowOverlay(waitSpin, waitSpinVM, verticalAlignment: VerticalAlignment.Center, horizontalAlignment: HorizontalAlignment.Center);

                // The import runs on a worker thread, and the out result is turned into the task's
                // return value. After the await, the code continues on the calling context, so the
                // UI calls below stay on the UI thread.
                DataSet ds = await Task.Run(() =>
                {
                    DataSet result;
                    Model.DatasetImport(importModelPath, DatasetEmptyProject, out result);
                    return result;
                });
                // A null dataset means the import failed; the return still passes through finally,
                // which shows the failure message.
                if (ds == null)
                {
                    resultMsg = Resources.IDS_DatasetImport_Failed;
                    resultMsgID = nameof(SodaRes.IDS_DatasetImport_Failed);
                    return;
                }

                //名前の変更(同じ名前がなくなるようにする)
                IEnumerable<string> names = GetAllLearnedItem(Models.ModelListItemType.Dataset).Select(dt => dt.Name);
                ds.Name = StringUtility.GetUniqueName(ds.Name, names);
                ds.RefreshUpdateTime();
                // AddDatasetItem reports success as a bool; false gives the same failure message
                // as a null import.
                if (AddDatasetItem(ds))
                {
                    resultMsg = Resources.IDS_DatasetImport_Complete;
                    resultMsgID = nameof(SodaRes.IDS_DatasetImport_Complete);
                }
                else
                {
                    resultMsg = Resources.IDS_DatasetImport_Failed;
                    resultMsgID = nameof(SodaRes.IDS_DatasetImport_Failed);
                }
            }
            catch (Exception ex)
            {
                // Guards against a null message so the log line is always well formed.
                var exceptionMessage = ex.Message ?? string.Empty;
                Logger.Error($"[Error] {nameof(OnImportDataset)} " +
                                $"ErrorMessage = '{exceptionMessage}'");
                resultMsg = Resources.IDS_DatasetImport_Failed;
                resultMsgID = nameof(SodaRes.IDS_DatasetImport_Failed);
            }
            finally
            {
                // Runs on the null-result return, on success and on exceptions, so each import
                // that got past file selection ends with exactly one message box.
                MsgBoxPresenter.ShowMessageBox(resultMsgID, null, resultMsg);
            }
        }

        /// <summary>
        /// データセットのコピーを生成する処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCopyDataset(object parameter)
        {
            // 選択して削除状態で実行された場合は、選択して削除状態をキャンセル
            if (observableSettingManager.IsSelectAndDelete)
            {
                // In select-and-delete mode, this click only ends that mode; the copy wizard does
                // not open until the user clicks again.
                LogSendManager.TrackEvent("CancelSelectAndDelete_OnCopyDataset");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }
            LogSendManager.TrackEvent(nameof(OnCopyDataset));
            try
            {
                // ライセンスアクティベート
                if ((SettingManager.UsedFeatureInfo == null) || (!SettingManager.UsedFeatureInfo.HasLicensedPermission((uint)PermissionFlagIDs.MLRS_TRAINING_WITH_DATASET)))
                {
                    OverlayViewModel inst = OverlayViewModel.Instance;
                    var licenseTrialErrorMsgView = new LicenseErrorMsgView();
                    var licenseTrialErrorMsgViewModel = new LicenseErrorMsgViewModel();
                    licenseTrialErrorMsgViewModel.Text = Resources.IDS_LicenseError_NoExecuteCreateDataset;
                    inst.ShowOverlay(licenseTrialErrorMsgView, licenseTrialErrorMsgViewModel, verticalAlignment: VerticalAlignment.Center, horizontalAlignment: HorizontalAlignment.Center);
                    return;
                }
                // A parameter that is not a DatasetItem ends the command silently.
                DatasetItem dtItem = parameter as DatasetItem;
                if (dtItem == null)
                {
                    return;
                }
                try
                {
                    // 指定データセットで、解析対象ファイルの指定があれば、指定する。
                    List<string> dtNameList = new List<string>();
                    // The names of every dataset go to the wizard together with the dataset being
                    // copied and the empty project.
                    GetAllLearnedItem(ModelListItemType.Dataset).ForEach(dt => dtNameList.Add(dt.Name));
                    var datasetWizardView = new DatasetWizardView();
                    var datasetWizardVM = new DatasetWizardViewModel(DatasetEmptyProject, dtItem.Dataset, dtNameList);
                    // データ変換完了時の処理定義
                    datasetWizardVM.CompleteEvent += CreateDatasetSuccess;
                    datasetWizardVM.CreateModelEvent += CreateDatasetModel;
                    OverlayViewModel overlay = OverlayViewModel.Instance;
                    // OverlayClosed is attached to the overlay's close delegate before the wizard
                    // is shown; the same-process-step path does not attach it.
                    overlay.CloseDelegete += OverlayClosed;
                    overlay.ShowOverlay(
                            datasetWizardView,
                            datasetWizardVM,
                            verticalAlignment: VerticalAlignment.Stretch,
                            horizontalAlignment: HorizontalAlignment.Stretch,
                            cancelDelegate: null,
                            showLaunching: false
                        );
                }
                catch (Exception ex)
                {
                    // This inner catch logs and swallows wizard setup errors, so the outer catch
                    // sees only failures from the license check.
                    Logger.Error($"[Error] ModelSettingPageModel {nameof(OnCreateDataset)} Error='{ex.Message}'");
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] {nameof(OnCopyDataset)} Error='{ex.Message}'");
            }
        }

        /// <summary>
        /// データセットの同じ構成を使うメニュークリック
        /// </summary>
        /// <param name="parameter"></param>
        private void OnDatasetSameProcessStepUse(object parameter)
        {
            // 選択して削除状態で実行された場合は、選択して削除状態をキャンセル
            if (observableSettingManager.IsSelectAndDelete)
            {
                // As in the copy command, a click during select-and-delete mode only cancels that
                // mode.
                LogSendManager.TrackEvent("CancelSelectAndDelete_OnDatasetSameProcessStepUse");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }
            LogSendManager.TrackEvent(nameof(OnDatasetSameProcessStepUse));
            try
            {
                // ライセンスアクティベート
                if ((SettingManager.UsedFeatureInfo == null) || (!SettingManager.UsedFeatureInfo.HasLicensedPermission((uint)PermissionFlagIDs.MLRS_TRAINING_WITH_DATASET)))
                {
                    OverlayViewModel inst = OverlayViewModel.Instance;
                    var licenseTrialErrorMsgView = new LicenseErrorMsgView();
                    var licenseTrialErrorMsgViewModel = new LicenseErrorMsgViewModel();
                    licenseTrialErrorMsgViewModel.Text = Resources.IDS_LicenseError_NoExecuteCreateDataset;
                    inst.ShowOverlay(licenseTrialErrorMsgView, licenseTrialErrorMsgViewModel, verticalAlignment: VerticalAlignment.Center, horizontalAlignment: HorizontalAlignment.Center);
                    return;
                }
                DatasetItem dtItem = parameter as DatasetItem;
                if (dtItem == null)
                {
                    return;
                }

                // All dataset names are collected for the view model. Its constructor receives the
                // source dataset first and the empty project second, the reverse of the wizard's
                // order.
                List<string> dtNameList = new List<string>();
                GetAllLearnedItem(ModelListItemType.Dataset).ForEach(dt => dtNameList.Add(dt.Name));
                var view = new DatasetCreateSameProcessStepView();
                var viewModel = new DatasetCreateSameProcessStepViewModel(dtItem.Dataset, DatasetEmptyProject, dtNameList);
                //データセット生成処理
                viewModel.CreateModelEvent += CreateDatasetModel;
                viewModel.CompleteEvent += CreateDatasetSuccess;
                // Load is called before the overlay is shown, and the overlay uses showLaunching
                // true, unlike the copy wizard.
                viewModel.Load();

                OverlayViewModel.Instance.ShowOverlay(view, viewModel, verticalAlignment: VerticalAlignment.Stretch, horizontalAlignment: HorizontalAlignment.Stretch, cancelDelegate: null, showLaunching: true);
            }
            catch (Exception ex)
            {
                Logger.Error($"[Error] {nameof(OnDatasetSameProcessStepUse)} Error='{ex.Message}'");
            }
        }

        /// <summary>
        /// 「データセットの同じ構成を使う」ボタンを有効化可能かどうか
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool CanDatasetSameProcessStepUse(object parameter)
        {
            // result is never changed, so the method returns true only when all three checks below
            // pass.
            bool result = true;
            DatasetItem dtItem = parameter as DatasetItem;
            if (dtItem == null)
            {
                return false;
            }
            //完成データセットが見つからない場合はFalse
            if (dtItem.Dataset == null)
            {
                return false;
            }
            //変換済みファイルの場合はFalse
            if (dtItem.Dataset.IsConvertInputFile)
            {
                return false;
            }
            return result;
        }

        /// <summary>
        /// 新ボタンをクリックできるかどうか
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool CanCopyDataset(object parameter)
        {
            // The copy button is enabled only when the item has a dataset, that dataset has at
            // least one source path, and every related source path exists on disk.
            bool result = true;
            try
            {
                DatasetItem dtItem = parameter as DatasetItem;
                if (dtItem == null)
                {
                    return false;
                }
                DataSet ds = dtItem.Dataset;
                if (ds == null)
                {
                    return false;
                }
                // Only emptiness is checked on DatasetSourcePathList, while file existence is
                // checked on RelationDatasetSourcePathList. An empty relation list therefore
                // passes the loop, for example one source path and no relation paths gives true.
                if (!ds.DatasetSourcePathList.Any())
                {
                    return false;
                }
                foreach (string path in ds.RelationDatasetSourcePathList)
                {
                    // One missing file is enough to disable the button, for example three relation
                    // paths with the second missing returns false at the second pass.
                    if (!FileUtility.ExistsFile(path))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while checking, such as a null path list, disables the button
                // instead of reaching the command binding.
                Logger.Error($"[Error] {nameof(CanModelUpdate)} ErrorMessage = {ex.Message}");
                return false;
            }
            return result;
        }

        /// <summary>
        /// DatasetHelpPopupを起動させるボタン押下時にDatasetHelpPopup.docxを既定のアプリで開く
        /// </summary>
        /// <param name="parameter"></param>
        private void OnDatasetHelpPopup(object parameter)
        {
            LogSendManager.TrackEvent(nameof(OnDatasetHelpPopup));

            // The document's file name comes from a resource string and is combined with the
            // tutorial document folder.
            string filepath = Path.Combine(FileUtility.GetTutorialDocPath(), Resources.IDS_ModelSettingPage_HelpDatasetPopup_LinkURL);
            try
            {
                // Process.Start is given a document path, not an executable, so the shell has to
                // open it with the application associated with that file type.
                Process.Start(filepath);
            }
            catch
            {
                // Any start failure is caught without logging and shown as an overlay message box.
                MsgBoxPresenter.ShowOverlayMessageBox(
                    nameof(SodaRes.IDS_ErrorMsg_FileOpenFailed),
                    null,
                    Resources.IDS_ErrorMsg_FileOpenFailed);
            }
        }
        #endregion

        #region データインサイト

        /// <summary>
        /// DataInsightの一覧でExportボタン押下時
        /// </summary>
        /// <param name="parameter"></param>
        private void OnExportDataInsight(object parameter)
        {
            // 選択して削除状態で実行された場合は、選択して削除状態をキャンセル
            if (observableSettingManager.IsSelectAndDelete)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_ExportInsight_Clicked");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }
            // The telemetry event names are fixed strings here, not the method name as in the
            // dataset handlers.
            LogSendManager.TrackEvent("ExportInsight_Clicked");
            OverlayViewModel overlay = OverlayViewModel.Instance;
            try
            {
                var dataInsight = parameter as DataInsightItem;
                // A parameter that is not a DataInsightItem makes dataInsight null, so this line
                // throws and the catch below shows the export-failed message.
                var di = dataInsight.DataInsight;

                // One ID is generated per click, before confirmation, and passed to
                // DataInsightExport for this export.
                string exportID = Guid.NewGuid().ToString();

                // This callback receives the choice from the export confirmation overlay; the
                // dialog, spinner and export only start inside it.
                var comparModelMsgViewModel = new MsgResultDelegate(async (MsgResultState state, object param) =>
                {
                    if (state != MsgResultState.OK)
                    {
                        LogSendManager.TrackEvent("InsightExport_Cancel");
                        return;
                    }

                    // 全ファイル出力で動作しているかのフラグ
                    var isExportAll = (bool)param;

                    string result = string.Empty;

                    Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog()
                    {
                        FileName = $"{FileUtility.GetFileName(di.TrainingPath)}_{di.Name}.zip",
                        Filter = "zipファイル|*.zip",
                        FilterIndex = 1,
                    };

                    if (dlg.ShowDialog() != true)
                    {
                        LogSendManager.TrackEvent("InsightExport_FileDialog_Cancel");
                        return;
                    }
                    var exportSetting = isExportAll ? "all" : "insight_only";
                    // The setting is attached as a log element only for the start event, then
                    // reset to an empty string so later events do not carry it.
                    LogSendManager.SetLogElement(LogKeyName.InsightExportSetting, exportSetting);
                    LogSendManager.TrackEvent("InsightExport_Start");
                    LogSendManager.SetLogElement(LogKeyName.InsightExportSetting, "");

                    string savePath = dlg.FileName;

                    //プログレスバーインスタンス生成
                    var waitSpin = new WaitSpinnerView();
                    var waitSpinVM = new WaitSpinnerViewModel();
                    waitSpin.Name += "_exportProcessing";
                    waitSpinVM.Title = Resources.IDS_ModelExport_Progress;

                    //ここに待機中のオーバーレイ処理を書く
                    overlay.ShowOverlay(waitSpin, waitSpinVM, verticalAlignment: VerticalAlignment.Center, horizontalAlignment: HorizontalAlignment.Center);

                    // DataInsightExport appends the paths it could not export to this list; the
                    // same path can appear more than once, which is why it is de-duplicated
                    // afterwards.
                    List<string> errorPathList = new List<string>();
                    bool isSuccess = await Task.Run(() => Model.DataInsightExport(di, savePath, errorPathList, exportID, isExportAll));

                    errorPathList = errorPathList.Distinct().ToList();
                    // The spinner is closed before any result dialog, so the result is not shown
                    // underneath it.
                    overlay.CloseOverlay();

                    if (isSuccess)
                    {
                        LogSendManager.TrackEvent("InsightExport_Complete");

                        // エラーとなったファイルが存在する場合、CautionDialogを出す
                        if (errorPathList.Any())
                        {
                            var exportCauionDialogView = new ModelExportCautionDialogView();
                            var exportCauionDialogViewModel = new ModelExportCautionDialogViewModel(savePath, errorPathList);
                            overlay.ShowOverlay(exportCauionDialogView, exportCauionDialogViewModel, verticalAlignment: VerticalAlignment.Center, horizontalAlignment: HorizontalAlignment.Center);
                            return;
                        }

                        result = Resources.IDS_InsightExport_Complete;
                        // The completion box uses OKCancel with custom labels: OK opens the folder
                        // of the saved zip, and the other button only closes the box.
                        MsgBoxPresenter.ShowMessageBox(
                            nameof(SodaRes.IDS_InsightExport_Complete),
                            null,
                            result,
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
                            Resources.IDS_ModelExport_FolderOpen,
                            Resources.IDS_DialogClose);
                    }
                    else
                    {
                        // A false return from DataInsightExport gives a plain failure message,
                        // with no caution dialog.
                        result = Resources.IDS_InsightExport_Failed;
                        MsgBoxPresenter.ShowMessageBox(
                            nameof(SodaRes.IDS_InsightExport_Failed),
                            null,
                            result);
                    }
                });

                var comparModelMsgView = new ExportMsgView();
                // The confirmation view model takes the callback along with the confirm text and
                // the labels for the all-files and insight-only choices.
                var comparModelViewModel = new ExportMsgViewModel(comparModelMsgViewModel, Resources.IDS_InsightExport_Confirm, Resources.IDS_InsightExport_AllFile, Resources.IDS_InsightExport_InsightOnly);
                overlay.ShowOverlay(comparModelMsgView, comparModelViewModel, verticalAlignment: VerticalAlignment.Center, horizontalAlignment: HorizontalAlignment.Center);
            }
            catch (Exception ex)
            {
                // This catch covers only building and showing the confirmation overlay, including
                // the null parameter case above.
                var exceptionMessage = ex.Message ?? string.Empty;
                Logger.Error($"[Error] {nameof(OnExportDataInsight)} " +
                                $"ErrorMessage = '{exceptionMessage}'");
                string result = Resources.IDS_InsightExport_Failed;
                MsgBoxPresenter.ShowMessageBox(
                        nameof(SodaRes.IDS_InsightExport_Failed),
                        null,
                        result);
            }
        }

        /// <summary>
        /// DataInsightのインポートメニュー押下処理
        /// </summary>
        /// <param name="parameter"></param>
        private async void OnImportDataInsight(object parameter)
        {
            // Follows the same flow as OnImportDataset, but uses DataInsightEmptyProject and
            // checks names against existing insights.
            LogSendManager.TrackEvent("ImportInsight");

            OverlayViewModel overlay = OverlayViewModel.Instance;

            string resultMsg = string.Empty;
            string resultMsgID = string.Empty;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog()
            {
                Filter = "zipファイル|*.zip",
                FilterIndex = 1,
            };
            // Cancelling the file dialog returns before the try, so no message box is shown.
            if (dlg.ShowDialog() != true)
            {
                LogSendManager.TrackEvent("DataInsightImport_FileDialog_Cancel");
                return;
            }
            string importTargetPath = dlg.FileName;
            try
            {
                //プログレスバーインスタンス生成
                var waitSpin = new WaitSpinnerView();
                var waitSpinVM = new WaitSpinnerViewModel();
                waitSpin.Name += "_importProcessing";
                waitSpinVM.Title = Resources.IDS_ModelImport_Progress;

                //ここに待機中のオーバーレイ処理を書く
                overlay.ShowOverlay(waitSpin, waitSpinVM, verticalAlignment: VerticalAlignment.Center, horizontalAlignment: HorizontalAlignment.Center);

                // The out result of DataInsightImport becomes the task's return value, so the
                // await can deliver it back on the UI thread.
                DataInsight di = await Task.Run(() =>
                 {
                     DataInsight result;
                     Model.DataInsightImport(importTargetPath, DataInsightEmptyProject, out result);
                     return result;
                 });
                // A null insight means the import failed; the return still shows the failure
                // message through finally.
                if (di == null)
                {
                    resultMsg = Resources.IDS_InsightImport_Failed;
                    resultMsgID = nameof(SodaRes.IDS_InsightImport_Failed);
                    return;
                }

                //名前の変更(同じ名前がなくなるようにする)
                IEnumerable<string> deNames = GetAllLearnedItem(Models.ModelListItemType.DataInsight).Select(insight => insight.Name);
                di.Name = StringUtility.GetUniqueName(di.Name, deNames);
                di.RefreshUpdateTime();
                // A false return from AddDataInsightItem is reported as a failed import, the same
                // as a null result.
                if (AddDataInsightItem(di))
                {
                    resultMsg = Resources.IDS_InsightImport_Complete;
                    resultMsgID = nameof(SodaRes.IDS_InsightImport_Complete);
                }
                else
                {
                    resultMsg = Resources.IDS_InsightImport_Failed;
                    resultMsgID = nameof(SodaRes.IDS_InsightImport_Failed);
                }
            }
            catch (Exception ex)
            {
                var exceptionMessage = ex.Message ?? string.Empty;
                Logger.Error($"[Error] {nameof(OnImportDataInsight)} " +
                                $"ErrorMessage = '{exceptionMessage}'");
                resultMsg = Resources.IDS_InsightImport_Failed;
                resultMsgID = nameof(SodaRes.IDS_InsightImport_Failed);
            }
            finally
            {
                // Exactly one message box ends every import that got past file selection.
                MsgBoxPresenter.ShowMessageBox(resultMsgID, null, resultMsg);
            }
        }

        /// <summary>
        /// Insightのリストに関するコンテキストメニュー開始時
        /// </summary>
        /// <param name="parameter"></param>
        private void OnContextMenuOpened(object parameter)
        {
            // Opening the menu only records a telemetry event.
            LogSendManager.TrackEvent("InsightContextMenuOpened");
        }
        #endregion

        #region お気に入り

        /// <summary>
        /// お気に入りの状態が変化した場合の処理
        /// </summary>
        /// <param name="isFavorite"></param>
        /// <param name="type"></param>
        private void SelectedFavoriteChangeEvent(bool isFavorite, Models.ModelListItemType type)
        {
            try
            {
                // The selected object of the given type gets the new flag. Its list entry is the
                // first one with an active item, and FavoriteChange receives null when no entry
                // has one.
                switch (type)
                {
                    case Models.ModelListItemType.Training:
                        SelectedTrItem.SelectedTraining.IsFavorite = isFavorite;
                        ModelListItem tm = TrainingModelItemList.FirstOrDefault(ti => ti.ProjectLearnItems.Any(pi => pi.IsActive));
                        FavoriteChange(tm, SelectedTrItem.SelectedTraining, isFavorite);
                        break;
                    case Models.ModelListItemType.Dataset:
                        SelectedDatasetItem.SelectedDataset.IsFavorite = isFavorite;
                        ModelListItem dt = DataSetItemList.FirstOrDefault(de => de.ProjectLearnItems.Any(pi => pi.IsActive));
                        FavoriteChange(dt, SelectedDatasetItem.SelectedDataset, isFavorite);
                        break;
                    case Models.ModelListItemType.DataInsight:
                        SelectedDataInsightItem.Selected.IsFavorite = isFavorite;
                        ModelListItem di = DataInsightItemList.FirstOrDefault(de => de.ProjectLearnItems.Any(pi => pi.IsActive));
                        FavoriteChange(di, SelectedDataInsightItem.Selected, isFavorite);
                        break;
                }
                // Reached after any type, including types the switch does not handle, so the
                // enable state of the favorite check is always refreshed; an exception skips it.
                NotifyPropertyChanged(nameof(IsFavoriteCheckEnable));
            }
            catch (Exception ex)
            {
                // A null selection for the given type throws and ends up here, so neither
                // FavoriteChange nor the notification runs.
                Logger.Error($"[Error] FavoriteChangeEvent ErrorMessage = {ex.Message}");
            }
        }

        /// <summary>
        /// 共通処理のお気に入りボタンクリック
        /// </summary>
        /// <param name="parameter"></param>
        private void OnFavorite(object parameter)
        {
            // 選択して削除状態で実行された場合は、選択して削除状態をキャンセル
            if (observableSettingManager.IsSelectAndDelete)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_FavoriteChanged");
                observableSettingManager.IsSelectAndDelete = false;
                return;
            }

            // The owning list entry is found by reference equality against each entry's items; a
            // null or unrecognised parameter leaves modelItem null.
            ModelListItemBase targetItem = parameter as ModelListItemBase;
            ModelListItem modelItem = null;
            if (targetItem is TrainingItem)
            {
                modelItem = TrainingModelItemList.FirstOrDefault(tmi => tmi.ProjectLearnItems.Any(pi => pi == targetItem));
            }
            else if (targetItem is DatasetItem)
            {
                modelItem = DataSetItemList.FirstOrDefault(tmi => tmi.ProjectLearnItems.Any(pi => pi == targetItem));
            }
            else if (targetItem is DataInsightItem)
            {
                modelItem = DataInsightItemList.FirstOrDefault(tmi => tmi.ProjectLearnItems.Any(pi => pi == targetItem));
            }
            // A null target, or a target not found in its list, ends the command without changing
            // anything.
            if (targetItem == null || modelItem == null)
            {
                return;
            }
            // The favorite flag is toggled, for example false becomes true, then passed to
            // FavoriteChange together with the entry and the item's learn object.
            bool isFav = !targetItem.IsFavoriteItem;
            targetItem.IsFavoriteItem = isFav;
            FavoriteChange(modelItem, targetItem.LearnObjectBase, isFav);
            // The new state is also pushed to the result view's view model for the entry's type,
            // so the detail pane matches the list.
            if (modelItem.Type == Models.ModelListItemType.Training)
            {
                (ModelResultView.DataContext as ModelResultViewModel).IsFavoriteItem = targetItem.IsFavoriteItem;
            }
            else if (modelItem.Type == Models.ModelListItemType.Dataset)
            {
                (DatasetResultView.DataContext as DatasetResultViewModel).IsFavoriteItem = targetItem.IsFavoriteItem;
            }
            else if (modelItem.Type == Models.ModelListItemType.DataInsight)
            {
                (DataInsightResultView.DataContext as DataInsightResultViewModel).IsFavoriteItem = targetItem.IsFavoriteItem;
            }
        }
        #endregion
    }
}
