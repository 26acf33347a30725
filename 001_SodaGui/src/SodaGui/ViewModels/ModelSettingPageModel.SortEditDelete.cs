/*
 * Sorts the home screen's model, dataset and insight lists in place, and deletes list items after
 * a confirmation message. ModelListOrder.SortListItems takes the sortable items and sorts each
 * folder's contents first. It then orders the items favorites first, followed by a key chosen by
 * the evaluation type, and moves them within the ObservableCollection to match. The page model's
 * three sort methods each pass one of its lists to it. OnDelete asks for confirmation, and its
 * callback ExecuteSelectAndDelete removes the items, recomputes the has-item flags and active
 * items, and raises change notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SodaGui.Converter;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// 評価方法の選択肢を探す時の開始位置
    /// </summary>
    public static class RunMethod
    {
        /// <summary>先頭から探す</summary>
        public const int None = 0;
    }

    /// <summary>
    /// ホーム画面の一覧 (モデル・データセット・データ分析) の並び替え
    /// </summary>
    internal static class ModelListOrder
    {
        /// <summary>
        /// フォルダ内の項目を並び替え (SortProjectModel)、フォルダとフォルダの外の項目を名前順・更新日順・作成日順（既定）に並べる。
        /// 評価値の順では、フォルダの外のモデルをその値の順 (誤差は昇順) に、値の無いモデルとフォルダを名前順にその後へ並べる。
        /// どの順でもフォルダの外のお気に入りを先にする。お気に入り用のダミー項目など並び替えられない項目は末尾のまま残す。
        /// </summary>
        internal static void SortListItems(ObservableCollection<ModelListItem> list, EvaluationType type)
        {
            // Margin items and folders without a ProjectItem are left out, so they are never
            // moved; once the sorted items take indices 0 to n-1 they sit after them in their old
            // relative order.
            var sortable = list.Where(li => !li.IsMarginItem && (li.ProjectItem != null || !li.IsFolder)).ToList();
            foreach (var li in sortable.Where(li => li.IsFolder))
            {
                li.SortProjectModel(type);
            }

            // OrderByDescending on a bool puts true first, and folders always give false, so they
            // are never treated as favorites; First() expects every non-folder item to have at
            // least one learn item.
            var favoriteFirst = sortable.OrderByDescending(li => !li.IsFolder && li.ProjectLearnItems.First().IsFavoriteItem);
            IEnumerable<ModelListItem> sorted;
            switch (type)
            {
                case EvaluationType.Name:
                    sorted = favoriteFirst.ThenBy(li => li.SortTitle);
                    break;
                case EvaluationType.UpdateDate:
                    sorted = favoriteFirst.ThenByDescending(li => li.SortUpdateTime);
                    break;
                case EvaluationType.Default:
                    // Newest creation date first.
                    sorted = favoriteFirst.ThenByDescending(li => li.SortDate);
                    break;
                default:
                    // The description string of the evaluation type is the key passed to
                    // HasEvaluation and GetEvaluationValue.
                    var evalType = EnumDescriptionTypeConverter.ConvertToString(typeof(EvaluationType), type);
                    // For these error metrics a smaller value is better, so they sort ascending
                    // while all other metrics sort descending.
                    bool isError = type == EvaluationType.ErrorMean || type == EvaluationType.ErrorMedian ||
                                   type == EvaluationType.ErrorRateMedian || type == EvaluationType.RMSE;
                    // Yields the training item only when it is not a folder, its first learn item
                    // is a TrainingItem and that item has a value for this metric; otherwise null.
                    Func<ModelListItem, TrainingItem> valued = li =>
                        !li.IsFolder && li.ProjectLearnItems.First() is TrainingItem ti && ti.HasEvaluation(evalType) ? ti : null;
                    // false sorts before true, so items with a value come first. Negating
                    // non-error values turns accuracy 0.9 and 0.8 into -0.9 and -0.8, which puts
                    // 0.9 first, while RMSE 2.0 and 3.0 stay ascending. Items without a value all
                    // get key 0 and so fall back to title order.
                    sorted = favoriteFirst.ThenBy(li => valued(li) == null)
                        .ThenBy(li => valued(li) == null ? 0 : (isError ? 1 : -1) * valued(li).GetEvaluationValue(evalType))
                        .ThenBy(li => li.SortTitle);
                    break;
            }

            int index = 0;
            foreach (var li in sorted.ToList())
            {
                // Each item in sorted order is moved to the next index. For example, sorted [C, A]
                // over list [A, B, C] gives [C, A, B] and then stays [C, A, B], with B left at the
                // end.
                list.Move(list.IndexOf(li), index++);
            }
        }
    }

    /// <summary>
    /// モデルタブのビューモデル（一覧の並び替え・項目の編集と削除）
    /// </summary>
    public partial class ModelSettingPageModel : ProjectModelPageModel
    {
        /// <summary>
        /// モデル一覧を並び替える
        /// </summary>
        /// <param name="type">並び替えの基準となる評価方法</param>
        private void SortModelItems(EvaluationType type)
        {
            ModelListOrder.SortListItems(TrainingModelItemList, type);
        }

        /// <summary>
        /// データセット一覧を並び替える
        /// </summary>
        /// <param name="order">並び順</param>
        private void SortDatasetItems(EvaluationType order)
        {
            ModelListOrder.SortListItems(DataSetItemList, order);
        }

        /// <summary>
        /// データインサイト一覧を並び替える
        /// </summary>
        /// <param name="order">並び順</param>
        private void SortDataInsightItems(EvaluationType order)
        {
            ModelListOrder.SortListItems(DataInsightItemList, order);
        }

        /// <summary>
        /// 指定した種類の一覧に学習済み（作成済み）の項目があるか
        /// </summary>
        private bool CheckHasLearnedItem(ModelListItemType type)
        {
            return GetAllLearnedItem(type).Any();
        }

        /// <summary>
        /// 一覧の項目の名前の編集を始める（確定は LostFocus の OnLostFocus で行う）
        /// </summary>
        private void OnEdit(object parameter)
        {
            // Dummy training items can't be renamed; for the others the current name is kept
            // before editing starts.
            if (parameter is ModelListItemBase item && !item.IsDummyTrainingItem)
            {
                item.NameBackUp = item.Name;
            }
        }

        /// <summary>
        /// 一覧の項目を1つ削除する（確認メッセージの後）
        /// </summary>
        private void OnDelete(object parameter)
        {
            if (!(parameter is ModelListItemBase item) || item.IsDummyTrainingItem)
            {
                return;
            }

            string msgId;
            string msg;
            // Any item that is not a training or dataset item gets the insight message. The
            // multi-delete text is formatted with a count of 1.
            switch (item)
            {
                case TrainingItem _:
                    msgId = nameof(Properties.Resources.IDS_ModelSettingPage_ModelMultiDeleteMsg);
                    msg = string.Format(Properties.Resources.IDS_ModelSettingPage_ModelMultiDeleteMsg, 1);
                    break;
                case DatasetItem _:
                    msgId = nameof(Properties.Resources.IDS_ModelSettingPage_DatasetMultiDeleteMsg);
                    msg = string.Format(Properties.Resources.IDS_ModelSettingPage_DatasetMultiDeleteMsg, 1);
                    break;
                default:
                    msgId = nameof(Properties.Resources.IDS_ModelSettingPage_InsightMultiDeleteMsg);
                    msg = string.Format(Properties.Resources.IDS_ModelSettingPage_InsightMultiDeleteMsg, 1);
                    break;
            }
            // The item is wrapped in a one-element array, so deleting one item runs through the
            // same ExecuteSelectAndDelete path as deleting several.
            MsgBoxPresenter.ShowMessageBox(msgId, null, msg, (state, param) => this.ExecuteSelectAndDelete(state, new[] { item }),
                MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black,
                Properties.Resources.IDS_ProjectViewer_DelMsg_OK, Properties.Resources.IDS_ProjectViewer_DelMsg_Cancel, true, true, true);
        }

        /// <summary>
        /// 削除対象の項目を削除し、一覧と表示中の項目を更新する
        /// </summary>
        /// <param name="state">確認メッセージの結果</param>
        /// <param name="deleteTargetList">削除対象</param>
        private void ExecuteSelectAndDelete(MsgResultState state, ModelListItemBase[] deleteTargetList)
        {
            // Any result other than OK, such as Cancel, leaves the lists unchanged.
            if (state != MsgResultState.OK)
            {
                return;
            }

            foreach (var item in deleteTargetList)
            {
                // The list is chosen with the same fallback as the message: anything not training
                // or dataset goes to the insight list.
                var list = item is TrainingItem ? TrainingModelItemList : item is DatasetItem ? DataSetItemList : DataInsightItemList;
                // A failed removal is only logged, and the loop goes on with the remaining items.
                if (!Model.RemoveLearnedItem(list, item))
                {
                    Logger.Error(string.Format("[Error] ExecuteSelectAndDelete failed to delete '{0}'", item.Name));
                }
            }

            observableSettingManager.IsSelectAndDelete = false;

            // The flags are recomputed only after all removals so they reflect the final lists.
            HasModelLearnedItem = CheckHasLearnedItem(ModelListItemType.Training);
            HasDatasetLearnedItem = CheckHasLearnedItem(ModelListItemType.Dataset);
            HasDataInsightLearnedItem = CheckHasLearnedItem(ModelListItemType.DataInsight);

            // Each active item becomes the first remaining item of its kind, or null when that
            // kind has no items left.
            SetActiveModel((TrainingItem)GetAllLearnedItem(ModelListItemType.Training).FirstOrDefault());
            SetActiveDataset((DatasetItem)GetAllLearnedItem(ModelListItemType.Dataset).FirstOrDefault());
            SetActiveInsight((DataInsightItem)GetAllLearnedItem(ModelListItemType.DataInsight).FirstOrDefault());

            NotifyPropertyChanged(nameof(DeleteRevervedItemCount));
            NotifyPropertyChanged(nameof(IsFavoriteCheckEnable));
        }
    }
}
