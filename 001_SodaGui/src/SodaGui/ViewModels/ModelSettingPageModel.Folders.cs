/*
 * Handles folder commands on the model settings page for the three list kinds (Training, Dataset
 * and DataInsight). Each kind has a project item list and a display list of folder rows. Editing,
 * deleting and creating folders end by re-sorting the affected display list with that kind's
 * current order. Deletion has two phases: a confirmation callback removes the project and its
 * folder row on a background task behind a spinner, and then the page fixes the selection, sort
 * keys and learned-item flags. Opening a large folder fills its visible rows in stages through
 * AddVisibleTrainingItem, which shares the modelAddOpTokenSrc token source with OnFolderClick and
 * CloseAllFolder, so a later open or close cancels the fill. The file also shows the
 * update-available prompt and starts the download overlay.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;

namespace SodaGui.ViewModels
{
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        /// <summary>
        /// Returns the first TrainingItem, in display order, whose Training has a non-null Name, or
        /// null when no folder has one. The delete flow uses it to pick a replacement after the
        /// model being shown was removed.
        /// </summary>
        private TrainingItem GetFirstTrainingItem()
        {
            foreach (ModelListItem item in TrainingModelItemList)
            {
                // Rows flagged IsMarginItem are passed over, and their children are never
                // examined.
                if (item.IsMarginItem == false)
                {
                    foreach (ModelListItemBase li in item.ProjectLearnItems)
                    {
                        // Each child of a non-margin row is cast to TrainingItem; the Name check
                        // picks the first one with a set name.
                        var ti = li as TrainingItem;
                        if (ti.Training.Name != null) return ti;
                    }
                }
            }
            return null;
        }

        private void OnEditProject(object parameter)
        {
            // While select-and-delete mode is on, pressing edit only leaves that mode and the
            // dialog does not open on that press. OnDeleteProject and OnPredictionHistory use the
            // same pattern with their own event names.
            if (observableSettingManager.IsSelectAndDelete == true)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_FolderEdit");

                observableSettingManager.IsSelectAndDelete = false;
                return;
            }

            LogSendManager.TrackEvent("FolderEdit");

            // A parameter that is not a ModelListItem, or a row without a ProjectItem, is ignored
            // without logging anything further.
            var modelItem = parameter as ModelListItem;
            if (modelItem == null) { return; }

            var projectItem = modelItem.ProjectItem;
            if (projectItem == null) { return; }

            var overlayInstance = OverlayViewModel.Instance;
            var overlay = new Views.Overlay.ProjectInputView();
            // The dialog edits the row's existing ProjectItem. Its outcome comes back through
            // Decision, handled by OnDecision, or Cancel, handled by CancelAction. Both handlers
            // are attached before ShowOverlay.
            var overlayContext = new ProjectInputViewModel(projectItem)
            {
                Title = Resources.IDS_ProjectInput_EditTitle
            };

            overlayContext.Decision += OnDecision;
            overlayContext.Cancel += CancelAction;
            overlayInstance.ShowOverlay(overlay, overlayContext);
        }

        /// <summary>
        /// Cancel only logs the event; nothing is saved or re-sorted.
        /// </summary>
        private void CancelAction(object obj)
        {
            LogSendManager.TrackEvent("ProjectEditCancel");
        }



        private void OnDecision(ProjectItem projectItem, bool isContentsChange)
        {
            // Saving and re-sorting happen only when the dialog reports a content change. The sort
            // reuses the current order of whichever list the project belongs to. A confirm with no
            // change still logs ProjectEditConfirm.
            if (isContentsChange == true)
            {
                var p = projectItem.Project;
                Model.SaveProject(p, projectItem);

                // Model画面の場合
                if (p.ItemType == ModelListItemType.Training) { SortModelItems(EvaluationType); }
                // Dataset画面の場合
                else if (p.ItemType == ModelListItemType.Dataset) { SortDatasetItems(SelectedDatasetOrder); }
                // Data Insight画面の場合
                else if (p.ItemType == ModelListItemType.DataInsight) { SortDataInsightItems(SelectedDataInsightOrder); }
            }

            LogSendManager.TrackEvent("ProjectEditConfirm");
        }

        private void OnDeleteProject(object parameter)
        {
            if (observableSettingManager.IsSelectAndDelete == true)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_FolderDelete");

                observableSettingManager.IsSelectAndDelete = false;
                return;
            }

            LogSendManager.TrackEvent("FolderDelete");

            // pi stays null when the parameter is not a ModelListItem.
            var li = parameter as ModelListItem;
            ProjectItem pi = null;
            if (li != null) { pi = li.ProjectItem; }

            // The lambda given to the message box captures pi, so OnDeleteProjectMessage receives
            // the folder's ProjectItem as its value rather than anything the box supplies.
            var msg = string.Empty;
            var errorNumber = string.Empty;
            // The confirmation text and its resource key name are picked by list kind; for any
            // other kind both keep their initial value.
            if (li.Type == ModelListItemType.Training)
            {
                msg = Resources.IDS_DashBoardS_DelMsg;
                errorNumber = "IDS_DashBoardS_DelMsg";
            }
            else if (li.Type == ModelListItemType.Dataset)
            {
                msg = Resources.IDS_ModelSettingPageModel_DatasetFolderDeleteMsg;
                errorNumber = "IDS_ModelSettingPageModel_DatasetFolderDeleteMsg";
            }
            else if (li.Type == ModelListItemType.DataInsight)
            {
                msg = Resources.IDS_ModelSettingPageModel_InsightFolderDeleteMsg;
                errorNumber = "IDS_ModelSettingPageModel_InsightFolderDeleteMsg";
            }

            // 削除してよいか、メッセージを出す
            MsgBoxPresenter.ShowMessageBox(errorNumber, null, msg,
                (state, param) => OnDeleteProjectMessage(state, pi),
                MsgButtonStyle.OKCancel, System.Windows.HorizontalAlignment.Center, MsgBoxTextColor.Black,
                Resources.IDS_DashBoardS_DelMsg_OK, Resources.IDS_DashBoardS_DelMsg_Cancel,
                true, true, true, false, null, "", "", "", "", false, false);
        }



        /// <summary>
        /// フォルダ削除処理
        /// </summary>
        /// <param name="state"></param>
        /// <param name="value"></param>
        private async void OnDeleteProjectMessage(MsgResultState state, object value)
        {
            // Any result other than OK logs ProjectDeleteCancel and leaves the folder and lists
            // untouched.
            if (state != MsgResultState.OK)
            {
                LogSendManager.TrackEvent("ProjectDeleteCancel");
                return;
            }

            // removeLi will hold the folder row that is removed. isLeaveDatasetFolder marks the
            // Dataset case in which the folder has to stay.
            var pi = value as ProjectItem;
            ModelListItem removeLi = null;
            var isLeaveDatasetFolder = false;


            // The spinner goes on the overlay-on-overlay layer. It is closed after the background
            // work, or by the outer catch if the later steps throw.
            var overlayInstance = OverlayOnOverlayViewModel.Instance;
            var overlay = new Views.Overlay.WaitSpinnerView();
            overlay.Name = overlay.Name + "FolderRemoveWait";

            var overlayContext = new WaitSpinnerViewModel();
            overlayContext.Title = Resources.IDS_Processing_ProjectDeleting;

            // 待機画面
            overlayInstance.ShowOverlay(overlay, overlayContext);

            try
            {
                // The removal runs inside Task.Run while the spinner is shown. Exceptions inside
                // the lambda are caught, logged and turned into a false result, so they never
                // reach the outer catch. The UI refresh after the await starts only once this task
                // has finished.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    var ret = true;
                    try
                    {
                        // 削除対象が学習項目ならProjectInfoを消して、リストアイテムを消して置く
                        if (pi.Project.ItemType == ModelListItemType.Training)
                        {
                            // The folder row is looked for only after RemoveProject succeeds. A
                            // row matches only if it is a folder and its ProjectItem is the same
                            // instance as pi, and the search stops at the first match.
                            if (Model.RemoveProject(ModelProjectItemList, pi))
                            {
                                foreach (var li in TrainingModelItemList)
                                {
                                    if (li.IsFolder == false) { continue; }
                                    if (li.ProjectItem != pi) { continue; }
                                    removeLi = li;
                                    break;
                                }
                            }
                            else { ret = false; }

                            // When RemoveProject fails, removeLi stays null and the display list
                            // is left as it was. On success, each child gets DeleteItem before the
                            // folder row is taken out of the list.
                            if (removeLi != null)
                            {
                                foreach (var proItem in removeLi.ProjectLearnItems)
                                {
                                    proItem.DeleteItem();
                                }
                                TrainingModelItemList.Remove(removeLi);
                            }
                        }
                        // 削除対象がデータセットならProjectInfoを消して、リストアイテムを消して置く
                        else if (pi.Project.ItemType == ModelListItemType.Dataset)
                        {
                            //データセットフォルダが学習に使われている場合は消さない(今はやれないので、項目を消しておく)
                            var learnedDatasetList = new List<Models.DataSet>();
                            var removeDataSetItemList = new List<DatasetItem>();
                            var dataSetItemList = GetAllLearnedItem(ModelListItemType.Dataset);
                            // The folder's datasets are split into two groups. Datasets with any
                            // CreateTrainingPaths entry count as used by training and are kept.
                            // The rest are matched by Dataset reference to a DatasetItem among the
                            // learned dataset items and queued for removal. Example: datasets A
                            // (one training path) and B (none) give learnedDatasetList = [A] and
                            // removeDataSetItemList = [B's item].
                            foreach (LearnObjectBase lob in pi.Project.ModelListItems)
                            {
                                // Each member of a Dataset project is cast to DataSet here.
                                var ds = (lob as DataSet);
                                if (ds.CreateTrainingPaths.Any())
                                {// 学習に使われている場合は、チェックしたデータセットはリストに追加
                                    learnedDatasetList.Add(ds);
                                    continue;
                                }
                                else
                                {
                                    // 学習に使われていないならフォルダ内のデータセットを削除アイテムに入れておく
                                    var li = (dataSetItemList.FirstOrDefault(dti => (dti as DatasetItem).Dataset == ds)) as DatasetItem;
                                    // A dataset with no matching DatasetItem among the learned
                                    // items is simply not queued.
                                    if (li != null) { removeDataSetItemList.Add(li); }
                                }
                            }

                            // フォルダにある学習済みのデータの文字消し処理
                            if (learnedDatasetList.Any())
                            {
                                // Because at least one dataset is used by training, the folder and
                                // its project stay. Only the unused datasets' items are removed,
                                // so in the example above only B's item goes, and
                                // isLeaveDatasetFolder makes the UI phase show an explanation.
                                foreach (var removeDataSetItem in removeDataSetItemList)
                                {
                                    Model.RemoveLearnedItem(DataSetItemList, removeDataSetItem);
                                }
                                isLeaveDatasetFolder = true;
                            }
                            else
                            {
                                // データセットフォルダを削除する処理
                                if (Model.RemoveProject(DatasetProjectItemList, pi))
                                {
                                    foreach (var li in DataSetItemList)
                                    {
                                        if (li.IsFolder == false) { continue; }
                                        if (li.ProjectItem != pi) { continue; }
                                        removeLi = li;
                                        break;
                                    }
                                }
                                else { ret = false; }

                                if (removeLi != null)
                                {
                                    foreach (var proItem in removeLi.ProjectLearnItems)
                                    {
                                        proItem.DeleteItem();
                                    }
                                    DataSetItemList.Remove(removeLi);
                                }
                            }
                        }
                        // 削除対象がDataInsightならProjectInfoを消して、リストアイテムを消して置く
                        else if (pi.Project.ItemType == ModelListItemType.DataInsight)
                        {
                            // Same removal sequence as the Training branch, against the
                            // DataInsight project and display lists.
                            if (Model.RemoveProject(DataInsightProjectItemList, pi))
                            {
                                foreach (var li in DataInsightItemList)
                                {
                                    if (li.IsFolder == false) { continue; }
                                    if (li.ProjectItem != pi) { continue; }
                                    removeLi = li;
                                    break;
                                }
                            }
                            else { ret = false; }

                            if (removeLi != null)
                            {
                                foreach (var proItem in removeLi.ProjectLearnItems)
                                {
                                    proItem.DeleteItem();
                                }
                                DataInsightItemList.Remove(removeLi);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A null Message is logged as an empty string.
                        var msg = e.Message ?? string.Empty;
                        Logger.Error(string.Format("[Error] OnDeleteProjectMessage ErrorMessage = '{0}'", msg));
                        ret = false;
                    }
                    return ret;
                });

                // The spinner closes before the list refresh and before any follow-up message box.
                overlayInstance.CloseOverlay();

                // Model画面の場合
                if (pi.Project.ItemType == ModelListItemType.Training)
                {
                    //現在表示しているフォルダを削除したかフラグを作る
                    var isCurrentFolderDeleted = ((Training != null) && (Training.Project == pi.Project));
                    //現在プロセッサリストで選択されている要素を退避させる
                    var selectedModelAccuracyDataDisp = EvaluationType;
                    //画面表示キーを更新する
                    ObservableCollection<ComboBoxItemContext> modelAccuracyDataDisp = GetEvaluationTypeItems(TrainingModelItemList, ModelListItemType.Training);

                    //更新後のリストを見て前の選択項目が残っているかを確認する(残っていれば値を再セットしておく)
                    var hasModelAccuracyDataDisp = HasEvaluationType(modelAccuracyDataDisp, selectedModelAccuracyDataDisp, RunMethod.None);
                    // HasEvaluationType returns a negative value when the saved key is absent from
                    // the rebuilt items. In that case the order falls back to defaultSortOrder and
                    // that fallback is stored through SetEvaluationValue. Otherwise the saved key
                    // is assigned again after the new items.
                    if (hasModelAccuracyDataDisp < 0)
                    {//前に選択した項目が存在しない場合
                        EvaluationTypeItems = modelAccuracyDataDisp;
                        EvaluationType = defaultSortOrder;

                        // 評価方法のキーをDBに保存する
                        SetEvaluationValue(EvaluationType);
                    }
                    else
                    {
                        EvaluationTypeItems = modelAccuracyDataDisp;
                        EvaluationType = selectedModelAccuracyDataDisp;
                    }
                    //ソートを実行する
                    SortModelItems(EvaluationType);
                    // The learned-item flag is recalculated from the list as it stands after the
                    // removal.
                    HasModelLearnedItem = CheckHasLearnedItem(ModelListItemType.Training);

                    // 表示中の学習モデルを含むフォルダを削除した場合
                    if (isCurrentFolderDeleted)
                    {
                        // When the shown model was in the deleted folder, the first named training
                        // item elsewhere becomes active. If none is left, the sort keys are
                        // cleared and SelectedTrItem.SelectedTraining is set to null.
                        // GetFirstTrainingItem is called again to get the item passed to
                        // SetActiveModel.
                        var firstFolderItem = GetFirstTrainingItem();
                        if(firstFolderItem == null)
                        {
                            // 1件目の学習モデルが無ければ評価方法 / ActiveModel情報を初期化する
                            EvaluationTypeItems = new ObservableCollection<ComboBoxItemContext>();
                            EvaluationType = defaultSortOrder;
                            SelectedTrItem.SelectedTraining = null;
                        }
                        else
                        {
                            // 1件目の学習モデルがあれば表示するように変更する
                            SetActiveModel(GetFirstTrainingItem(), false);
                        }
                    }
                }
                // Dataset画面の場合
                else if (pi.Project.ItemType == ModelListItemType.Dataset)
                {
                    // The Dataset list is re-sorted with its current order and its learned-item
                    // flag is refreshed. Then the selection is replaced when the shown dataset's
                    // Project is the deleted folder's project.
                    SortDatasetItems(SelectedDatasetOrder);
                    // Datasetページの場合
                    HasDatasetLearnedItem = CheckHasLearnedItem(ModelListItemType.Dataset);

                    // Datasetの表示をとっているものがあるなら表示をし直す
                    if ((SelectedDatasetItem.SelectedDataset != null)
                     && (SelectedDatasetItem.SelectedDataset.Project == pi.Project))
                    {
                        // The first learned dataset item becomes active. With none left, the order
                        // items are emptied, the order is reset to defaultSortOrder and the
                        // selection is cleared.
                        var firstItem = GetAllLearnedItem(ModelListItemType.Dataset).FirstOrDefault() as DatasetItem;
                        if (firstItem != null)
                        {
                            SetActiveDataset(firstItem);
                        }
                        else
                        {
                            DatasetOrderItems = new ObservableCollection<ComboBoxItemContext>();
                            SelectedDatasetOrder = defaultSortOrder;
                            SelectedDatasetItem.SelectedDataset = null;
                        }
                    }

                    //データセットフォルダが学習に使われている場合は、データセットアイテムのみを削除したと言うメッセージをだす
                    if (isLeaveDatasetFolder)
                    {
                        // Shown only when the folder was kept because some of its datasets are
                        // used by training.
                        MsgBoxPresenter.ShowOverlayMessageBox("IDS_ModelSettingPage_DatasetFolderCantDeleteMsg", null, Resources.IDS_ModelSettingPage_DatasetFolderCantDeleteMsg,
                                                null,
                                                MsgButtonStyle.OK, System.Windows.HorizontalAlignment.Center, MsgBoxTextColor.Black,
                                                null, null,
                                                true, true, false, null, "", "", "", "", false, true);
                    }
                }
                // Data Insight画面の場合
                else if (pi.Project.ItemType == ModelListItemType.DataInsight)
                {
                    // Same refresh as the Dataset branch, applied to the DataInsight list, its
                    // order and SelectedDataInsightItem.
                    SortDataInsightItems(SelectedDataInsightOrder);
                    // Data Insightページの場合
                    HasDataInsightLearnedItem = CheckHasLearnedItem(ModelListItemType.DataInsight);

                    // Data Insightの表示をとっているものがあるなら表示をし直す
                    if ((SelectedDataInsightItem.Selected != null)
                     && (SelectedDataInsightItem.Selected.Project == pi.Project))
                    {
                        // The first learned DataInsight item becomes active; with none left, the
                        // order items and selection are reset.
                        var firstItem = GetAllLearnedItem(ModelListItemType.DataInsight).FirstOrDefault() as DataInsightItem;
                        if (firstItem != null)
                        {
                            SetActiveInsight(firstItem);
                        }
                        else
                        {
                            DataInsightOrderItems = new ObservableCollection<ComboBoxItemContext>();
                            SelectedDataInsightOrder = defaultSortOrder;
                            SelectedDataInsightItem.Selected = null;
                        }
                    }

                    //データセットフォルダが学習に使われている場合は、データセットアイテムのみを削除したと言うメッセージをだす
                    if (isLeaveDatasetFolder)
                    {
                        MsgBoxPresenter.ShowOverlayMessageBox("IDS_ModelSettingPage_DatasetFolderCantDeleteMsg", null, Resources.IDS_ModelSettingPage_DatasetFolderCantDeleteMsg,
                                                null,
                                                MsgButtonStyle.OK, System.Windows.HorizontalAlignment.Center, MsgBoxTextColor.Black,
                                                null, null,
                                                true, true, false, null, "", "", "", "", false, true);
                    }
                }
            }
            catch (Exception e)
            {
                // If the UI phase throws, both overlay layers are closed so no spinner is left
                // open. ProjectDeleteConfirm is still logged after the catch.
                var msg = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] OnDeleteProjectMessage ErrorMessage = '{0}'", msg));

                OverlayOnOverlayViewModel.Instance.CloseOverlay();
                OverlayViewModel.Instance.CloseOverlay();
            }
            LogSendManager.TrackEvent("ProjectDeleteConfirm");
        }


        /// <summary>
        /// Toggles a folder between open and closed. Both branches call CloseAllFolder first, so at
        /// most one folder in the current list stays open. A staged fill from an earlier click is
        /// cancelled before anything else happens.
        /// </summary>
        private async void OnFolderClick(object parameter)
        {
            var learnedItem = parameter as ModelListItem;
            if (learnedItem != null)
            {
                if (modelAddOpTokenSrc != null) { modelAddOpTokenSrc.Cancel(); }
                if (learnedItem.IsFolderOpen == true)
                {
                    // CloseAllFolder already clears IsFolderOpen on every row of the current list,
                    // including this row when it is in that list.
                    CloseAllFolder();
                    learnedItem.IsFolderOpen = false;
                }
                else
                {
                    CloseAllFolder();
                    learnedItem.IsFolderOpen = true;

                    // 件数が少なければ全部表示する
                    if (learnedItem.ProjectLearnItems.Count < modelAsyncCount)
                    {
                        learnedItem.VisibleProjectTrainingItems = learnedItem.ProjectLearnItems;
                    }
                    else
                    {
                        modelAddOpTokenSrc = new OperationTokenSource();

                        // 件数が多ければ段階表示する
                        if (learnedItem.VisibleProjectTrainingItems == null)
                        {
                            learnedItem.VisibleProjectTrainingItems = new ObservableCollection<ModelListItemBase>();
                        }
                        else
                        {
                            learnedItem.VisibleProjectTrainingItems.Clear();
                        }

                        // The current EvaluationType is passed so the fill can stop if the order
                        // changes while it runs.
                        await AddVisibleTrainingItem(learnedItem, modelAddOpTokenSrc, EvaluationType);
                    }
                    

                }
            }

            // The event name is chosen from the folder state after the toggle.
            var logStr = (learnedItem.IsFolderOpen)? "FolderOpen" : "FolerClose";

            // When every child is a DataInsightItem, the folder name and the last
            // backslash-separated segment of its project path are also logged. A folder with no
            // children takes this path too, because All returns true on an empty sequence.
            // Example: a path ending in "\Insight\5" logs "5".
            var isDataInsight = learnedItem.ProjectLearnItems.All(item => item is DataInsightItem);
            if (isDataInsight == true)
            {
                var parts = learnedItem.ProjectItem.Project.ProjectPath.Split(new string[] { "\\" }, StringSplitOptions.None);
                var takeidx = parts.LastOrDefault();
                LogSendManager.SetLogElement(LogKeyName.InsightFolderIndex, takeidx);
                LogSendManager.SetLogElement(LogKeyName.InsightFolderName, learnedItem.ProjectItem.Name);
            }
            LogSendManager.TrackEvent(logStr);
        }

        /// <summary>
        /// Fills li.VisibleProjectTrainingItems from li.ProjectLearnItems, adding one item per pass
        /// with a 25 ms wait between passes, until both counts are equal. A cancel request or any
        /// exception clears the visible collection.
        /// </summary>
        private async System.Threading.Tasks.Task AddVisibleTrainingItem(ModelListItem li, IOperationToken token, EvaluationType nowType)
        {
            //現在の表示位置
            int lap = 1;
            int readCompCount = 0;
            try
            {
                while (li.VisibleProjectTrainingItems.Count != li.ProjectLearnItems.Count)
                {
                    if (li.VisibleProjectTrainingItems.Count == 0)
                    {
                        // Index 0 is added before the first wait so the folder shows at least one
                        // row immediately.
                        li.VisibleProjectTrainingItems.Add(li.ProjectLearnItems[0]);
                    }

                    await System.Threading.Tasks.Task.Delay(25);

                    //キャンセルされたか確かめる
                    if (token.IsCancelRequested()) { token.ThrowIfCancelRequested(); }

                    // lap is the number of items that should be visible after this pass and
                    // readCompCount the number already handled, so each pass adds only index
                    // readCompCount, skipping index 0. Example with 3 items: pass 1 adds item 0,
                    // pass 2 adds item 1, pass 3 adds item 2, and then the counts match and the
                    // loop ends.
                    var maxCount = Math.Min(lap, li.ProjectLearnItems.Count);
                    for (var i = readCompCount; i < maxCount; i++)
                    {
                        if (i == 0) { continue; }
                        li.VisibleProjectTrainingItems.Add(li.ProjectLearnItems[i]);
                    }
                    lap++;
                    readCompCount = maxCount;

                    //キャンセルされたか確かめる
                    if (token.IsCancelRequested()) { token.ThrowIfCancelRequested(); }

                    // If EvaluationType changed since the call, the partly filled list is cleared
                    // and the method returns without throwing.
                    if(nowType != EvaluationType) { li.VisibleProjectTrainingItems.Clear();  return; }
                }
            }
            catch
            {
                li.VisibleProjectTrainingItems.Clear();
            }
            finally { token = null; }
        }

        /// <summary>
        /// Creates an empty folder for the list kind shown now, puts it at the top in rename mode
        /// and opens it.
        /// </summary>
        private void OnNewFolder(object parameter)
        {
            // 新しいフォルダを作成する場合、お気に入りフラグが立っている場合は一旦解除しておく
            if (IsFavoriteMode) { IsFavoriteMode = false; }

            CloseAllFolder();

            // CurrentModelListType selects the project list and display list. The same value sets
            // the new Project's type and decides which sort runs at the end.
            ObservableCollection<ProjectItem> projectItemList = null;
            ObservableCollection<ModelListItem> learnedItemList = null;
            if (CurrentModelListType == ModelListItemType.Training)
            {
                projectItemList = ModelProjectItemList;
                learnedItemList = TrainingModelItemList;
            }
            else if (CurrentModelListType == ModelListItemType.Dataset)
            {
                projectItemList = DatasetProjectItemList;
                learnedItemList = DataSetItemList;
            }
            else if (CurrentModelListType == ModelListItemType.DataInsight)
            {
                projectItemList = DataInsightProjectItemList;
                learnedItemList = DataInsightItemList;
            }

            // フォルダの一意名を作る
            var projectNames = new List<string>();
            // Only names of projects of the current kind are collected, so the generated name is
            // unique within this list.
            foreach (var project in projectItemList)
            {
                if (project.Project.ItemType != CurrentModelListType) { continue; }
                projectNames.Add(project.Name);
            }
            var folderName = StringUtility.GetUniqueName(Resources.IDS_ModelSettingPage_NewFolderName, projectNames);

            // 新規フォルダを作る
            var p = new Project();
            p.ProjectIndex = 0;
            // If Create fails, an OK-only message is shown and the method returns before anything
            // is added to either list.
            if (p.Create(folderName, "", CurrentModelListType, false) == false)
            {
                var msg = Resources.IDS_DashBoardS_NewProject_Failed;
                var errorNumber = "IDS_DashBoardS_NewProject_Failed";
                MsgBoxPresenter.ShowMessageBox(errorNumber, null, msg,
                    null, MsgButtonStyle.OK, System.Windows.HorizontalAlignment.Center, MsgBoxTextColor.Black,
                    null, null, true, true, true, false, null, "", "", "", "", false, true);
                return;
            }

            var projectItem = new ProjectItem(p);
            // The new ProjectItem goes into the project list. A folder row for it is inserted at
            // index 0, open, with its name in edit mode.
            projectItemList.Add(projectItem);

            // 折りたたみフォルダを作る
            var li = new ModelListItem(true, projectItem, projectItem.Project.ItemType);
            li.IsProjectNameEdit = true;
            li.IsFolderOpen = true;
            learnedItemList.Insert(0, li);

            if (CurrentModelListType == ModelListItemType.Training)
            {
                // The learned-item flag is set so the list counts as having content, and then the
                // list is sorted with its current order.
                if (HasModelLearnedItem == false) { HasModelLearnedItem = true; }

                // フォルダ作成後ソートし直して一番上にもっていく
                SortModelItems(EvaluationType);
            }
            if (CurrentModelListType == ModelListItemType.Dataset)
            {
                if (HasDatasetLearnedItem == false) { HasDatasetLearnedItem = true; }

                // フォルダ作成後ソートし直して一番上にもっていく
                SortDatasetItems(SelectedDatasetOrder);
            }
            if (CurrentModelListType == ModelListItemType.DataInsight)
            {
                if (HasDataInsightLearnedItem == false) { HasDataInsightLearnedItem = true; }

                // フォルダ作成後ソートし直して一番上にもっていく
                SortDataInsightItems(SelectedDataInsightOrder);
            }
            LogSendManager.TrackEvent("CreateNewFolder");
        }

        private bool CanCreateNewFolder(object parameter)
        {
            // The command is disabled while select-and-delete mode is on.
            return (IsSelectAndDelete == false);
        }

        private void OnPredictionHistory(object parameter)
        {
            if (observableSettingManager.IsSelectAndDelete == true)
            {
                LogSendManager.TrackEvent("CancelSelectAndDelete_PredictionHistoryOpen");

                observableSettingManager.IsSelectAndDelete = false;
                return;
            }

            LogSendManager.TrackEvent("PredictionHistoryOpen");

            // Only a TrainingItem parameter opens the history. The view model receives the item's
            // Training before the overlay is shown, stretched in both directions.
            var li = parameter as TrainingItem;
            if (li != null)
            {
                var overlayInstance = OverlayViewModel.Instance;
                var overlay = new Views.Overlay.PredictionHistoryView();
                var overlayContext = new PredictionHistoryViewModel();
                overlayContext.SetTraining(li.Training);

                overlayInstance.ShowOverlay(overlay, overlayContext, System.Windows.VerticalAlignment.Stretch, System.Windows.HorizontalAlignment.Stretch);
            }
        }

        private void OnModelListPopupNext(object parameter)
        {
            // Continuing from the model list popup turns on the prediction popup flag in
            // ModelResultViewModel. Both this handler and OnPredictionPopupEnd clear
            // SettingManager.IsFirstLearned.
            ModelResultViewModel.IsDisplayPredictionPopup = true;
            SettingManager.IsFirstLearned = false;
        }

        private void OnPredictionPopupEnd(object parameter)
        {
            SettingManager.IsFirstLearned = false;
        }

        /// <summary>
        /// すべての折りたたみフォルダを閉じる
        /// </summary>
        private void CloseAllFolder()
        {
            // Model画面の場合
            if (CurrentModelListType == ModelListItemType.Training)
            {
                if (TrainingModelItemList != null)
                {
                    foreach (var li in TrainingModelItemList)
                    {
                        li.IsFolderOpen = false;
                    }
                    // Cancelling modelAddOpTokenSrc makes a running AddVisibleTrainingItem throw
                    // at its next check and clear that folder's visible rows. The cancel happens
                    // only when the current list is non-null.
                    if (modelAddOpTokenSrc != null) { modelAddOpTokenSrc.Cancel(); }
                }
            }
            // Dataset画面の場合
            else if (CurrentModelListType == ModelListItemType.Dataset)
            {
                if (DataSetItemList != null)
                {
                    foreach (var li in DataSetItemList)
                    {
                        li.IsFolderOpen = false;
                    }
                    if (modelAddOpTokenSrc != null) { modelAddOpTokenSrc.Cancel(); }
                }
            }
            // Data Insight画面の場合
            else if (CurrentModelListType == ModelListItemType.DataInsight)
            {
                if (DataInsightItemList != null)
                {
                    foreach (var li in DataInsightItemList)
                    {
                        li.IsFolderOpen = false;
                    }
                    if (modelAddOpTokenSrc != null) { modelAddOpTokenSrc.Cancel(); }
                }
            }
        }

        //予測処理完了イベント
        private void PredictionFinishEvent()
        {
            // The model list is re-sorted with the current EvaluationType before the
            // overlay-closed handling runs.
            SortModelItems(EvaluationType);
            OverlayClosed();
        }

        private void OnItemMouseLeave(object parameter)
        {
            var li = parameter as ModelListItemBase;
            // Leaving a row clears both hover and pressed flags, and moving over it sets hover and
            // clears pressed. Button up and down change only the pressed flag.
            if (li != null) { li.IsMouseOver = false; li.IsMouseDown = false; }
        }

        private void OnItemMouseMove(object parameter)
        {
            var li = parameter as ModelListItemBase;
            if (li != null) { li.IsMouseOver = true; li.IsMouseDown = false; }
        }

        private void OnItemMouseButtonUp(object parameter)
        {
            var li = parameter as ModelListItemBase;
            if (li != null) { li.IsMouseDown = false; }
        }

        private void OnItemMouseButtonDown(object parameter)
        {
            var li = parameter as ModelListItemBase;
            if (li != null) { li.IsMouseDown = true; }
        }

        /// <summary>
        /// Runs UpdateCheck on a thread-pool thread and shows the prompt only when it returns true
        /// and UpdateInfoDic has entries. The user's choice goes to OnDownload.
        /// </summary>
        private async void ExecuteAutoUpdateNotyfy()
        {
            // アップデートがある際にこのメソッドは呼ばれるので必ず実施する
            var ret = await System.Threading.Tasks.Task.Run(() => UpdateCheck());

            if (ret && UpdateInfoDic.Any())
            {
                // パラメータの入れ替えを優先する
                var msg = UpdateInfoDic.Any(mes => mes.Key == Resources.IDS_AutoUpdateKey_OverwriteDialogMessage) ?
                               UpdateInfoDic[Resources.IDS_AutoUpdateKey_OverwriteDialogMessage] : string.Format(Resources.IDS_AutoUpdateMsgBox_Msg, UpdateInfoDic[Resources.IDS_AutoUpdateKey_DstAppVersion]);
                // An overwrite-dialog message in UpdateInfoDic takes precedence. Otherwise the
                // standard message is formatted with the destination version from the same
                // dictionary.
                var winMsg = "IDS_AutoUpdateMsgBox_Msg";

                MsgBoxPresenter.ShowOverlayMessageBox(winMsg, null, msg, OnDownload,
                    MsgButtonStyle.OKCancel, System.Windows.HorizontalAlignment.Center, MsgBoxTextColor.Black,
                    Resources.IDS_DownloadConfirmDlg_Download, Resources.IDS_DownloadConfirmDlg_NotDownload,
                    true, true, false, null, "", "", "", "", false, false);
            }
        }

        private void OnDownload(MsgResultState state, object param)
        {
            // Only OK starts the download; any other result does nothing.
            if (state != MsgResultState.OK) { return; }

            // ダウンロードウィンドウを出して、ダウンロード開始
            var overlay = new Views.Overlay.WaitSpinnerProgressView();

            // バックの処理が終わった時に呼ばれるメソッド
            var overlayContext = new WaitSpinnerProgressViewModel(UpdateInfoDic[Resources.IDS_AutoUpdateKey_DstAppUrl], UpdateInfoDic[Resources.IDS_AutoUpdateKey_DstAppVersion]);
            overlay.Loaded += overlayContext.OnLoaded;
            overlayContext.Result += OnInstall;

            // 本来のOverlayが開いているかどうか
            if (OverlayViewModel.Instance.OverlayVisibility == System.Windows.Visibility.Visible)
            {
                // 本来のオーバーレイが出ている状態
                overlayContext.IsDispOverlayOnOverlay = true;
                // When the main overlay is already visible, the progress view goes on the
                // overlay-on-overlay layer, and IsDispOverlayOnOverlay records which layer was
                // used. Otherwise it uses the main layer.
                OverlayOnOverlayViewModel.Instance.ShowOverlay(overlay, overlayContext);
            }
            else
            {
                // 本来のオーバーレイが出ていない状態
                overlayContext.IsDispOverlayOnOverlay = false;
                OverlayViewModel.Instance.ShowOverlay(overlay, overlayContext);
            }
        }
    }
}
