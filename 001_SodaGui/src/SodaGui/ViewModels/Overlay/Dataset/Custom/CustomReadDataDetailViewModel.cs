/*
 * Holds the column list for the read-data detail view together with two display switches.
 * IsEditMode is fixed at construction; the checkbox switch defaults to true and can be changed
 * later. ReloadRawItem swaps in a new column list.
 */
using SodaCoreWrapper;
using SodaGui.ViewModels.Bases;
using SodaGui.Models;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    public class CustomReadDataDetailViewModel : SharedPropertyBase
    {
        private ObservableCollection<DispColumnItem> rawItemList;

        private bool isEditMode;

        private bool isShowColumnSelectCheckBox;

        /// <summary>
        /// isShowColumnSelectCheckBox is optional, so callers that leave it out get the
        /// column-select checkboxes.
        /// </summary>
        public CustomReadDataDetailViewModel(ObservableCollection<DispColumnItem> rawList, bool isEditMode, bool isShowColumnSelectCheckBox = true)
        {
            this.RawItemList = rawList;
            this.IsEditMode = isEditMode;
            this.IsShowColumnSelectCheckBox = isShowColumnSelectCheckBox;
        }   
        
        public ObservableCollection<DispColumnItem> RawItemList
        {
            get
            {
                return this.rawItemList;
            }
            set
            {
                this.SetProperty(ref this.rawItemList, value);
            }
        }

        public bool IsEditMode
        {
            get
            {
                return this.isEditMode;
            }
            private set
            {
                this.SetProperty(ref this.isEditMode, value);
            }
        }

        public bool IsShowColumnSelectCheckBox
        {
            get
            {
                return this.isShowColumnSelectCheckBox;
            }
            set
            {
                this.SetProperty(ref this.isShowColumnSelectCheckBox, value);
            }
        }

        public ProcessInputFileWrapper ProcessInputFileWrapper { get; set; }

        public void Load(Dictionary<string, string[]> rawDic)
        {
        }

        /// <summary>
        /// Replaces the list through the property setter, so SetProperty can tell the view to bind
        /// to the new collection.
        /// </summary>
        public void ReloadRawItem(ObservableCollection<DispColumnItem> rawList)
        {
            this.RawItemList = rawList;
        }

    }
}
