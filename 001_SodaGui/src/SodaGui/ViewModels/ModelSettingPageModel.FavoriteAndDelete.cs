/*
 * Filters the model tab's three lists (training, dataset, data insight) down to favorites and
 * handles selecting and deleting several entries at once. ChangeFavoriteMode works on the list of
 * the tab now shown. Turning favorites on copies the full list into its Bkp list, swaps in a
 * favorites-only collection and moves the active entry if it was filtered out; turning favorites
 * off refills the list from that backup. FavoriteChange handles one item's favorite toggle: in
 * favorite mode it drops the item from the visible list, activates a neighbour, then re-sorts and
 * reports counts. Delete mode is toggled by OnSelectAndDeleteModeChanged, which switches favorite
 * mode off. UpdateCheckStatus recomputes the delete flags, and OnDeleteSelectItems gathers the
 * flagged entries and asks for confirmation before handing them to ExecuteSelectAndDelete.
 */
using Microsoft.ApplicationInsights;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using static SodaCoreWrapper.DataSetIO;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// モデルタブのビューモデル
    /// </summary>
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        /// <summary>
        /// お気に入りモードのチェック変更
        /// </summary>
        /// <param name="targetModelListItem">対象Modelアイテム</param>
        /// <param name="targetLearnObjectBase">対象LearnObject</param>
        /// <param name="isFavoriteRegister">お気に入り登録か</param>
        private void FavoriteChange(ModelListItem targetModelListItem, LearnObjectBase targetLearnObjectBase, bool isFavoriteRegister)
        {
            // Any exception anywhere in the switch is caught and only logged. A failure partway
            // through leaves the list in whatever state it had reached, for example removed but
            // not re-sorted.
            try
            {
                // The item's own Type, not CurrentModelListType, picks which of the three lists is
                // updated. RefreshUpdateTime runs first for every type, the default branch
                // included.
                var modelListItemType = targetModelListItem.Type;
                targetLearnObjectBase.RefreshUpdateTime();

                switch (modelListItemType)
                {
                    case ModelListItemType.Training:
                        // In favorite mode the changed item is taken out of the visible list
                        // whatever isFavoriteRegister says. Outside favorite mode the list keeps
                        // the item and is only re-sorted below.
                        if (IsFavoriteMode && targetModelListItem != null)
                        {
                            // The index is read before removal so a neighbour can be chosen.
                            // Removing index 0 activates the new first entry, and removing index k
                            // > 0 activates entry k - 1, the one just above it. Example: in [A, B,
                            // C], removing B (index 1) leaves [A, C] and activates A's first
                            // visible entry.
                            int beforeIndex = this.TrainingModelItemList.IndexOf(targetModelListItem);
                            this.TrainingModelItemList.Remove(targetModelListItem);

                            // When the last favorite is removed, favorite mode is switched off
                            // instead of choosing a new active entry.
                            if (!this.TrainingModelItemList.Any())
                            {
                                IsFavoriteMode = false;
                            }
                            else
                            {
                                if (beforeIndex == 0)
                                {
                                    var trainingItem = this.TrainingModelItemList.FirstOrDefault().VisibleProjectTrainingItems.FirstOrDefault() as TrainingItem;
                                    this.SetActiveModel(trainingItem, false);
                                    // The removed item's first visible entry is deactivated after
                                    // the neighbour is activated, so it is not left marked active.
                                    // This also runs when the removed item was not the active one.
                                    targetModelListItem.VisibleProjectTrainingItems.FirstOrDefault().IsActive = false;
                                }
                                else if (0 < beforeIndex && beforeIndex <= this.TrainingModelItemList.Count)
                                {
                                    var trainingItem = this.TrainingModelItemList[beforeIndex - 1].VisibleProjectTrainingItems.FirstOrDefault() as TrainingItem;
                                    this.SetActiveModel(trainingItem, false);
                                    targetModelListItem.VisibleProjectTrainingItems.FirstOrDefault().IsActive = false;
                                }
                            }
                        }
                        // Sorting and the favorite count run in both modes. The order then
                        // reflects the new favorite state, and in favorite mode SetFavoriteCount
                        // receives the shortened list.
                        this.SortModelItems(this.EvaluationType);
                        LogSendManager.SetFavoriteCount(this.TrainingModelItemList.ToList(), ModelListItemType.Training);
                        if (isFavoriteRegister)
                        {
                            LogSendManager.TrackEvent("FavoriteRegisterModel");
                        }
                        else
                        {
                            LogSendManager.TrackEvent("FavoriteReleaseModel");
                        }
                        break;

                    // Same steps as the training branch, but the neighbour goes through
                    // SetActiveDataset and the sort uses SelectedDatasetOrder.
                    case ModelListItemType.Dataset:
                        if (IsFavoriteMode && targetModelListItem != null)
                        {
                            int beforeIndex = this.DataSetItemList.IndexOf(targetModelListItem);
                            this.DataSetItemList.Remove(targetModelListItem);

                            if (!this.DataSetItemList.Any())
                            {
                                IsFavoriteMode = false;
                            }
                            else
                            {
                                if (beforeIndex == 0)
                                {
                                    var datasetItem = this.DataSetItemList.FirstOrDefault().VisibleProjectTrainingItems.FirstOrDefault() as DatasetItem;
                                    this.SetActiveDataset(datasetItem);
                                    targetModelListItem.VisibleProjectTrainingItems.FirstOrDefault().IsActive = false;
                                }
                                else if (0 < beforeIndex && beforeIndex <= this.DataSetItemList.Count)
                                {
                                    var datasetItem = this.DataSetItemList[beforeIndex - 1].VisibleProjectTrainingItems.FirstOrDefault() as DatasetItem;
                                    this.SetActiveDataset(datasetItem);
                                    targetModelListItem.VisibleProjectTrainingItems.FirstOrDefault().IsActive = false;
                                }
                            }
                        }
                        this.SortDatasetItems(this.SelectedDatasetOrder);
                        LogSendManager.SetFavoriteCount(this.DataSetItemList.ToList(), ModelListItemType.Dataset);
                        if (isFavoriteRegister)
                        {
                            LogSendManager.TrackEvent("FavoriteRegisterDataset");
                        }
                        else
                        {
                            LogSendManager.TrackEvent("FavoriteReleaseDataset");
                        }
                        break;

                    // Same steps again for insights, using SetActiveInsight and
                    // SelectedDataInsightOrder.
                    case ModelListItemType.DataInsight:
                        if (IsFavoriteMode && targetModelListItem != null)
                        {
                            int beforeIndex = this.DataInsightItemList.IndexOf(targetModelListItem);
                            this.DataInsightItemList.Remove(targetModelListItem);

                            if (!this.DataInsightItemList.Any())
                            {
                                IsFavoriteMode = false;
                            }
                            else
                            {
                                if (beforeIndex == 0)
                                {
                                    var datainsightItem = this.DataInsightItemList.FirstOrDefault().VisibleProjectTrainingItems.FirstOrDefault() as DataInsightItem;
                                    this.SetActiveInsight(datainsightItem);
                                    targetModelListItem.VisibleProjectTrainingItems.FirstOrDefault().IsActive = false;
                                }
                                else if (0 < beforeIndex && beforeIndex <= this.DataInsightItemList.Count)
                                {
                                    var datainsightItem = this.DataInsightItemList[beforeIndex - 1].VisibleProjectTrainingItems.FirstOrDefault() as DataInsightItem;
                                    this.SetActiveInsight(datainsightItem);
                                    targetModelListItem.VisibleProjectTrainingItems.FirstOrDefault().IsActive = false;
                                }
                            }
                        }
                        this.SortDataInsightItems(this.SelectedDataInsightOrder);
                        LogSendManager.SetFavoriteCount(this.DataInsightItemList.ToList(), ModelListItemType.DataInsight);

                        if (isFavoriteRegister)
                        {
                            LogSendManager.TrackEvent("FavoriteRegisterInsight");
                        }
                        else
                        {
                            LogSendManager.TrackEvent("FavoriteReleaseInsight");
                        }
                        break;

                    default:
                        break;
                }

                // Raised after every branch, default included, so bindings re-read
                // IsFavoriteCheckEnable once the lists may have changed.
                this.NotifyPropertyChanged("IsFavoriteCheckEnable");
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] FavoriteChangeEvent " +
                    $"ErrorMessage = {e.Message}");
            }
        }
        /// <summary>
        /// お気に入りモード状態の変更
        /// </summary>
        /// <param name="isFavoriteMode">お気に入りモードか</param>
        private void ChangeFavoriteMode(bool isFavoriteMode)
        {
            try
            {
                // Unlike FavoriteChange, the branch here is chosen by CurrentModelListType, so
                // only the tab now shown is filtered or restored.
                var modelListItemType = CurrentModelListType;
                switch (modelListItemType)
                {
                    case ModelListItemType.Training:
                        if (isFavoriteMode)
                        {
                            // The active entry is looked up before the list is replaced, because
                            // filtering may drop the item that holds it.
                            var selectModelItem = this.TrainingModelItemList
                                .FirstOrDefault(ti => ti.ProjectLearnItems.Any(pi => pi.IsActive))
                                .ProjectLearnItems.FirstOrDefault(pi => pi.IsActive) as TrainingItem;

                            // The backup is cleared and refilled item by item as its own
                            // collection. It must be filled before the visible list is replaced,
                            // since the off branch restores from it.
                            this.BkpTrainingModelItemList.Clear();
                            foreach (var ti in this.TrainingModelItemList)
                            {
                                this.BkpTrainingModelItemList.Add(ti);
                            }

                            // A new ObservableCollection is assigned to the property. The backup
                            // therefore keeps the same ModelListItem objects but not the same
                            // collection as the visible list.
                            this.TrainingModelItemList = new ObservableCollection<ModelListItem>(Model.GetFavoriteModelListItemCollection(this.TrainingModelItemList));

                            // If the previously active entry is no longer visible, it is
                            // deactivated and the first visible entry of the first favorite
                            // becomes active.
                            if (!this.TrainingModelItemList.Any(ti => ti.ProjectLearnItems.Contains(selectModelItem)))
                            {
                                selectModelItem.IsActive = false;
                                var firstProjectModelItem = this.TrainingModelItemList.FirstOrDefault().VisibleProjectTrainingItems.FirstOrDefault() as TrainingItem;
                                this.SetActiveModel(firstProjectModelItem, false);
                            }
                            LogSendManager.TrackEvent("ModelFavoriteModeCheckOn");
                        }
                        else
                        {
                            // Turning favorites off clears and refills the existing collection
                            // rather than assigning a new one. Items that FavoriteChange removed
                            // during favorite mode come back, because only the visible list lost
                            // them.
                            this.TrainingModelItemList.Clear();
                            foreach (var ti in this.BkpTrainingModelItemList)
                            {
                                this.TrainingModelItemList.Add(ti);
                            }

                            LogSendManager.TrackEvent("ModelFavoriteModeCheckOff");
                        }
                        // Re-sorting after both on and off restores the EvaluationType order,
                        // whatever order the backup or the favorites collection had.
                        this.SortModelItems(this.EvaluationType);
                        break;

                    // Dataset branch: the same backup, filter and restore steps as training, with
                    // SetActiveDataset and SelectedDatasetOrder.
                    case ModelListItemType.Dataset:
                        if (isFavoriteMode)
                        {
                            var selectDatasetItem = this.DataSetItemList
                                .FirstOrDefault(di => di.ProjectLearnItems.Any(pi => pi.IsActive))
                                .ProjectLearnItems.FirstOrDefault(pi => pi.IsActive) as DatasetItem;

                            this.BkpDataSetItemList.Clear();
                            foreach (var di in this.DataSetItemList)
                            {
                                this.BkpDataSetItemList.Add(di);
                            }

                            this.DataSetItemList = new ObservableCollection<ModelListItem>(Model.GetFavoriteModelListItemCollection(this.DataSetItemList));

                            if (!this.DataSetItemList.Any(di => di.ProjectLearnItems.Contains(selectDatasetItem)))
                            {
                                selectDatasetItem.IsActive = false;
                                var firstProjectDatasetItem = this.DataSetItemList.FirstOrDefault().VisibleProjectTrainingItems.FirstOrDefault() as DatasetItem;
                                this.SetActiveDataset(firstProjectDatasetItem);
                            }
                            LogSendManager.TrackEvent("DatasetFavoriteModeCheckOn");
                        }
                        else
                        {
                            this.DataSetItemList.Clear();
                            foreach (var di in this.BkpDataSetItemList)
                            {
                                this.DataSetItemList.Add(di);
                            }

                            LogSendManager.TrackEvent("DatasetFavoriteModeCheckOff");
                        }
                        this.SortDatasetItems(this.SelectedDatasetOrder);

                        break;
                    // Insight branch: the same steps again, with SetActiveInsight and
                    // SelectedDataInsightOrder.
                    case ModelListItemType.DataInsight:
                        if (isFavoriteMode)
                        {
                            var selectDataInsightItem = this.DataInsightItemList
                                .FirstOrDefault(di => di.ProjectLearnItems.Any(pi => pi.IsActive))
                                .ProjectLearnItems.FirstOrDefault(pi => pi.IsActive) as DataInsightItem;

                            this.BkpDataInsightItemList.Clear();
                            foreach (var di in this.DataInsightItemList)
                            {
                                this.BkpDataInsightItemList.Add(di);
                            }

                            this.DataInsightItemList = new ObservableCollection<ModelListItem>(Model.GetFavoriteModelListItemCollection(this.DataInsightItemList));

                            if (!this.DataInsightItemList.Any(di => di.ProjectLearnItems.Contains(selectDataInsightItem)))
                            {
                                selectDataInsightItem.IsActive = false;
                                var firstProjectInsightItem = this.DataInsightItemList.FirstOrDefault().VisibleProjectTrainingItems.FirstOrDefault() as DataInsightItem;
                                this.SetActiveInsight(firstProjectInsightItem);
                            }
                            LogSendManager.TrackEvent("DataInsightFavoriteModeCheckOn");
                        }
                        else
                        {
                            this.DataInsightItemList.Clear();
                            foreach (var di in this.BkpDataInsightItemList)
                            {
                                this.DataInsightItemList.Add(di);
                            }

                            LogSendManager.TrackEvent("DataInsightFavoriteModeCheckOff");
                        }
                        
                        this.SortDataInsightItems(this.SelectedDataInsightOrder);

                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] ChangeFavoriteMode " +
                    $"ErrorMessage = {e.Message}");
            }
        }

        /// <summary>
        /// Modelの複製時のイベントハンドラ
        /// </summary>
        /// <param name="trainingItem">トレーニングアイテム</param>
        private void OnCopyAndCreateNewModel(TrainingItem trainingItem)
        {
            // A one-argument handler that forwards to OnCopyNewModel with its second argument
            // fixed to false.
            this.OnCopyNewModel(trainingItem, false);
        }

        /// <summary>
        /// 開いていたヘルプの復元
        /// </summary>
        private void RestoreInAppHelpWindow()
        {
            // The help window reopens only when the settings record it as open. It is placed at
            // the main window's top-left screen point plus the saved offset, at the saved size.
            if (SettingManager.IsInAppHelpOpened)
            {
                //必ず単一スレッド
                var location = Application.Current.MainWindow.PointToScreen(new Point()) + SettingManager.HelpWindowOffset;
                InAppHelpPresenter.ShowInAppHelp(this, location, SettingManager.HelpWindowSize);
            }
        }

        /// <summary>
        /// 削除モード状態の変更
        /// </summary>
        /// <param name="parameter"></param>
        private void OnSelectAndDeleteModeChanged(object parameter)
        {
            // The status is taken from the value before the toggle below, so "ON" is logged when
            // delete mode is about to turn on. Example: the dataset tab logs
            // "DatasetSelectAndDeleteON". For any other list type modelListType stays empty,
            // giving "SelectAndDeleteON".
            string selectDeleteStatus = !IsSelectAndDelete ? "ON" : "OFF";
            string modelListType = "";
            switch (CurrentModelListType)
            {
                case ModelListItemType.Training:
                    modelListType = "Model";
                    break;
                case ModelListItemType.Dataset:
                    modelListType = "Dataset";
                    break;
                case ModelListItemType.DataInsight:
                    modelListType = "Insight";
                    break;
            }
            LogSendManager.TrackEvent(modelListType + "SelectAndDelete" + selectDeleteStatus);

            // Entering delete mode switches favorite mode off. Leaving delete mode does not switch
            // it back on.
            IsSelectAndDelete = !IsSelectAndDelete;
            if (IsSelectAndDelete)
            {
                IsFavoriteMode = false;
            }
        }

        /// <summary>
        /// 削除チェック状態の更新
        /// </summary>
        private void UpdateCheckStatus()
        {
            // Every delete flag in all three lists is cleared first, then each ModelListItem's
            // UpdateCheckStatus sets its flags again. This way, entries that are no longer checked
            // do not keep a stale flag.
            TrainingModelItemList.ForEachX(elem => { elem.ProjectLearnItems.ForEachX(prj => prj.IsSelectDeleteTarget = false); });
            DataSetItemList.ForEachX(elem => { elem.ProjectLearnItems.ForEachX(prj => prj.IsSelectDeleteTarget = false); });
            DataInsightItemList.ForEachX(elem => { elem.ProjectLearnItems.ForEachX(prj => prj.IsSelectDeleteTarget = false); });
            int itemCount = 0;
            foreach (var item in TrainingModelItemList)
            {
                item.UpdateCheckStatus();
                itemCount = itemCount + item.ProjectLearnItems.Count(model => !model.IsDummyTrainingItem && model.IsSelectDeleteTarget);
            }
            // Dataset and insight items get the same flag update as the training items in the loop
            // above.
            DataSetItemList.ForEachX(item => item.UpdateCheckStatus());
            DataInsightItemList.ForEachX(item => item.UpdateCheckStatus());

            // Bindings re-read DeleteRevervedItemCount only after every list's flags have been
            // recomputed. CanExecute is queried only if the command has been created.
            NotifyPropertyChanged(nameof(DeleteRevervedItemCount));
            CreateNewFolderCommand?.CanExecute(null);
        }

        /// <summary>
        /// 削除モードで削除イベント
        /// </summary>
        /// <param name="parameter"></param>
        private void OnDeleteSelectItems(object parameter)
        {
            // deleteTargetList stays null for a list type outside the three cases. The early
            // return below then skips both the log event and the dialog.
            ModelListItemBase[] deleteTargetList = null;
            String deleteMsgTitle = String.Empty;
            String deleteMsg = String.Empty;
            String modelListType = String.Empty;
            switch (CurrentModelListType)
            {
                case ModelListItemType.Training:
                    // All entries of every ModelListItem are flattened and the flagged ones kept.
                    // OfType then drops any entry whose type does not match the list. An empty
                    // selection gives an empty array, not null, so the dialog is still shown.
                    deleteTargetList = TrainingModelItemList.SelectMany(elem => elem.ProjectLearnItems).
                        Where(elem => elem.IsSelectDeleteTarget).
                        OfType<TrainingItem>().ToArray();

                    // The title is the resource key's name taken with nameof. The message is that
                    // resource's text formatted with DeleteRevervedItemCount.
                    deleteMsgTitle = nameof(Properties.Resources.IDS_ModelSettingPage_ModelMultiDeleteMsg);
                    deleteMsg = string.Format(Properties.Resources.IDS_ModelSettingPage_ModelMultiDeleteMsg, DeleteRevervedItemCount);
                    modelListType = "Model";
                    break;
                case ModelListItemType.Dataset:
                    deleteTargetList = DataSetItemList.SelectMany(elem => elem.ProjectLearnItems).
                        Where(elem => elem.IsSelectDeleteTarget).
                        OfType<DatasetItem>().ToArray();

                    // The dataset case builds its title and message the same way from the dataset
                    // resource.
                    deleteMsgTitle = nameof(Properties.Resources.IDS_ModelSettingPage_DatasetMultiDeleteMsg);
                    deleteMsg = string.Format(Properties.Resources.IDS_ModelSettingPage_DatasetMultiDeleteMsg, DeleteRevervedItemCount);
                    modelListType = "Dataset";
                    break;
                case ModelListItemType.DataInsight:
                    deleteTargetList = DataInsightItemList.SelectMany(elem => elem.ProjectLearnItems).
                        Where(elem => elem.IsSelectDeleteTarget).
                        OfType<DataInsightItem>().ToArray();

                    // The insight case builds its title and message the same way from the insight
                    // resource.
                    deleteMsgTitle = nameof(Properties.Resources.IDS_ModelSettingPage_InsightMultiDeleteMsg);
                    deleteMsg = string.Format(Properties.Resources.IDS_ModelSettingPage_InsightMultiDeleteMsg, DeleteRevervedItemCount);
                    modelListType = "Insight";
                    break;
            }
            // Only a list type that matched no case reaches this return.
            if (deleteTargetList == null) return;
            LogSendManager.TrackEvent(modelListType + "SelectAndDelete");
            // The callback captures the array built above and passes whatever state the dialog
            // returns, OK or Cancel alike, to ExecuteSelectAndDelete, which decides what to do
            // with it.
            MsgBoxPresenter.ShowMessageBox(deleteMsgTitle, null, deleteMsg, delegate (MsgResultState state, object param)
            {
                this.ExecuteSelectAndDelete(state, deleteTargetList);
            }, MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, Properties.Resources.IDS_ProjectViewer_DelMsg_OK, Properties.Resources.IDS_ProjectViewer_DelMsg_Cancel, true, true, true);
        }
    }
}
