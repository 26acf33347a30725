/*
 * View model for one tutorial tab. It holds all items and the items currently shown. When a key
 * selector is given, it also builds a filter list from the items' keys. The filter command
 * switches the shown items between all items, recommended items, or the items of one key, and
 * notifies only FilteredTutorialItems.
 */
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace SodaGui.ViewModels.Components
{
    public class TutorialTabViewModel : SharedPropertyBase
    {
        private const string DEFAULT_FILTER = "すべて";
        private const string RECOMMEND_FILTER = "おすすめ";

        private Func<TutorialItem, string> filterSelector;

        /// <summary>フィルターを表示するか</summary>
        public bool IsShowFilter { get; private set; }

        /// <summary>フィルター一覧</summary>
        public List<TutorialFilterItem> TutorialFilters { get; set; }

        /// <summary>全チュートリアル項目</summary>
        public List<TutorialItem> TutorialItemsAll { get; set; }

        /// <summary>フィルター適用後のチュートリアル項目</summary>
        public List<TutorialItem> FilteredTutorialItems { get; set; }

        /// <summary>ヘッダー</summary>
        public string Header { get; set; }

        /// <summary>フィルター変更コマンド</summary>
        public ICommand FilterChangeCommand { get; }

        /// <summary>選択中のフィルター</summary>
        public string SelectedFilter { get; private set; } = DEFAULT_FILTER;

        public TutorialTabViewModel(string header, List<TutorialItem> items, Func<TutorialItem, string> filterSelector = null, Func<TutorialFilterItem, int> sortAlgolithm = null)
        {
            Header = header;
            FilterChangeCommand = new SimpleCommand(OnFilterChanged);
            TutorialItemsAll = items;
            // The shown list starts as the same list object as TutorialItemsAll, so everything is
            // displayed.
            FilteredTutorialItems = TutorialItemsAll;

            // Without a selector, no filters are built and TutorialFilters stays unset.
            if (filterSelector == null)
            {
                IsShowFilter = false;
                return;
            }

            this.filterSelector = filterSelector;
            IsShowFilter = true;

            // One filter is built per distinct key, with its item count. Without a sort, filters
            // keep the order in which their keys first appear.
            IEnumerable<TutorialFilterItem> filters = TutorialItemsAll
                .GroupBy(t => filterSelector(t))
                .Select(group => new TutorialFilterItem(group.Key, group.Count(), false));

            if (sortAlgolithm != null)
            {
                filters = filters.OrderBy(item => sortAlgolithm(item));
            }

            TutorialFilters = filters.ToList();
            // The all and recommended entries are inserted after sorting, so they always stay
            // first and second. Example: keys A, A, B with one recommended item give all (3,
            // checked), recommended (1), A (2), B (1).
            TutorialFilters.Insert(0, new TutorialFilterItem(DEFAULT_FILTER, items.Count(), true));
            TutorialFilters.Insert(1, new TutorialFilterItem(RECOMMEND_FILTER, items.Count(t => t.IsShowRecommend), false));
        }

        private void OnFilterChanged(object param)
        {
            // Parameters that are not strings are ignored.
            if (!(param is string filter))
            {
                return;
            }

            // Choosing all, or choosing the filter that is already selected, resets to all. This
            // marks the all entry checked and leaves the other entries' IsChecked unchanged.
            if (filter == DEFAULT_FILTER || SelectedFilter == filter)
            {
                SelectedFilter = DEFAULT_FILTER;
                TutorialFilters.FirstOrDefault(item => item.Name == DEFAULT_FILTER).IsChecked = true;
                FilteredTutorialItems = TutorialItemsAll;
            }
            else if (filter == RECOMMEND_FILTER)
            {
                SelectedFilter = RECOMMEND_FILTER;
                FilteredTutorialItems = TutorialItemsAll.Where(t => t.IsShowRecommend).ToList();
            }
            else
            {
                SelectedFilter = filter;
                // With a selector, only items whose key equals the chosen filter remain.
                FilteredTutorialItems = TutorialItemsAll.Where(t => filterSelector == null || filterSelector(t) == SelectedFilter).ToList();
            }

            NotifyPropertyChanged("FilteredTutorialItems");
        }
    }
}
