/*
 * Handles delete-target selection on the model settings page. A clicked training, dataset or
 * data-insight entry only causes its owning group to be looked up, so that the group's check state
 * can be refreshed. A clicked project header selects or clears its whole group, looking in the
 * list that matches the current list type. Each call ends by announcing the changed reserved-item
 * count.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels
{
	public partial class ModelSettingPageModel : ProjectModelPageModel
	{
		private static readonly EvaluationType defaultSortOrder = EvaluationType.UpdateDate;

		/// <summary>
		/// Command guard: deleting the selected items is allowed only while at least one item is
		/// reserved.
		/// </summary>
		private bool CanDeleteSelectItemsChanged(object parameter)
		{
			return DeleteRevervedItemCount != 0;
		}


		private void OnSelectDeleteTarget(object parameter)
		{
			ModelListItem targetItem = null;

			// The child item's own flag is not changed here; the only aim is to find the group
			// containing it.
			if (parameter is TrainingItem)
			{
				var ti = (TrainingItem)parameter;
				targetItem = TrainingModelItemList.FirstOrDefault(elem => elem.ProjectLearnItems.Contains(ti));
			}
			else if (parameter is DatasetItem)
			{
				var di = (DatasetItem)parameter;
				targetItem = DataSetItemList.FirstOrDefault(elem => elem.ProjectLearnItems.Contains(di));
			}
			else if (parameter is DataInsightItem)
			{
				var ii = (DataInsightItem)parameter;
				targetItem = DataInsightItemList.FirstOrDefault(elem => elem.ProjectLearnItems.Contains(ii));
			}
			else if (parameter is ProjectItem)
			{
				var pi = (ProjectItem)parameter;

				switch (CurrentModelListType)
				{
					case ModelListItemType.Training:
						targetItem = TrainingModelItemList.FirstOrDefault(elem => pi.Equals(elem.ProjectItem));
						break;
					case ModelListItemType.Dataset:
						targetItem = DataSetItemList.FirstOrDefault(elem => pi.Equals(elem.ProjectItem));
						break;
					case ModelListItemType.DataInsight:
						targetItem = DataInsightItemList.FirstOrDefault(elem => pi.Equals(elem.ProjectItem));
						break;
					default:
						return;
				}

				// Select-all/clear-all toggle: with three deletable items and one unselected,
				// every deletable item becomes selected; once none is left unselected, every
				// deletable item is cleared.
				if (targetItem.ProjectLearnItems.Any(elem => !elem.IsDummyTrainingItem))
				{
					Func<ModelListItemBase, bool> IsSelectableItem = item => !item.IsDummyTrainingItem && !item.IsSelectDeleteTarget && item.CanMultiSelectDelete;
					var hasNonSelectedItem = targetItem.ProjectLearnItems.Any(elem => IsSelectableItem(elem));
					targetItem.ProjectLearnItems.Where(elem => elem.CanMultiSelectDelete).ForEachX(elem => elem.IsSelectDeleteTarget = hasNonSelectedItem);
				}
				else
				{
					// With only dummy entries, each flag flips on its own and CanMultiSelectDelete
					// is not checked.
					targetItem.ProjectLearnItems.ForEachX(elem => elem.IsSelectDeleteTarget = !elem.IsSelectDeleteTarget);
				}
			}

			// targetItem stays null when no group contains the clicked item.
			targetItem?.UpdateCheckStatus();
			NotifyPropertyChanged(nameof(DeleteRevervedItemCount));
			DeleteSelectItemsCmd.CanExecute(null);
		}
	}
}
