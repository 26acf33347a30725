/*
 * Describes one selectable process entry for data binding. Title, description, file name and the
 * flag properties store through SetProperty from the shared base. The category names, core
 * register name and manual path are plain auto-properties that change without notice. The
 * constructor seeds every string property except CustomCategoryName with empty text.
 */
using System;
using System.ComponentModel;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Items
{
    public class CustomProcessItem : SharedPropertyBase
    {
        private string title;
        private string fileName;
        private string description;
        private bool isOperation;
        private bool isLastItem;
        private bool isFirstItem;
        private bool isSelect;
        public CustomProcessItem()
        {
            Title = String.Empty;
            Description = String.Empty;
            FileName = String.Empty;
            // CoreRegisterName is the only value explicitly set to null; CustomCategoryName is
            // left at its default null as well.
            CoreRegisterName = null;
            IsOperation = false;
            IsLastItem = false;
            IsFirstItem = false;
            // An empty default here gives CustomItemGroup.GroupTitle empty text rather than null
            // when this item is first in a group.
            CustomCategoryTitle = String.Empty;
            IsSelect = false;
            ManualPath = String.Empty;
        }
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value, nameof(Title));
        }
        public bool IsSelect
        {
            get => isSelect;
            set => SetProperty(ref isSelect, value, nameof(IsSelect));
        }

        /// <summary>
        /// These two skip SetProperty, so a bound view won't refresh if they change after binding.
        /// </summary>
        public string CustomCategoryName { get; set; }
        public string CustomCategoryTitle { get; set; }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value, nameof(Description));
        }
        public string FileName
        {
            get => fileName;
            set => SetProperty(ref fileName, value, nameof(FileName));
        }
        public bool IsOperation
        {
            get => isOperation;
            set => SetProperty(ref isOperation, value, nameof(IsOperation));
        }
        public bool IsLastItem
        {
            get => isLastItem;
            set => SetProperty(ref isLastItem, value, nameof(IsLastItem));
        }
        public bool IsFirstItem
        {
            get => isFirstItem;
            set => SetProperty(ref isFirstItem, value, nameof(IsFirstItem));
        }
        public CoreStringWrapper CoreRegisterName { get; set; }
        public string ManualPath { get; set; }
    }
}
