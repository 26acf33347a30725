/*
 * Holds a named, described set of custom process items for binding, with its displayed title taken
 * from the items themselves rather than stored.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace SodaGui.ViewModels.Items
{
    public class CustomItemGroup
    {
        public CustomItemGroup()
        {
            ProcessItemList = new ObservableCollection<CustomProcessItem>();
            GroupDescripiton = String.Empty;
        }

        /// <summary>
        /// Reads the first item's category title, so it is null for an empty list, and nothing here
        /// signals a view when it changes.
        /// </summary>
        public string GroupTitle => ProcessItemList.FirstOrDefault()?.CustomCategoryTitle;
        public string GroupName { get; set; }
        public ObservableCollection<CustomProcessItem> ProcessItemList { get; set; }
        public string GroupDescripiton { get; set; }
    }
}
