/*
 * Groups accuracy advice items under a category name so a category and its advice can be listed
 * together.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using SodaGui.Interface;
using System.Windows.Resources;
using System.Xaml;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// アドバイスカテゴリ
    /// </summary>
    public class AdviceCategory
    {
        /// <summary>
        /// The name is fixed at construction; only the private setter can change it.
        /// </summary>
        public AdviceCategory(string categoryName)
        {
            this.CategoryName = categoryName;
            // Starts empty; because the setter is public, callers can add items or replace the
            // whole collection.
            this.AdviceCollection = new ObservableCollection<AccuracyAdviceItem>();
        }

        /// <summary>
        /// カテゴリ名
        /// </summary>
        public string CategoryName { get; private set; }

        /// <summary>
        /// アドバイスアイテム
        /// </summary>
        public ObservableCollection<AccuracyAdviceItem> AdviceCollection { set; get; }
    }
}
