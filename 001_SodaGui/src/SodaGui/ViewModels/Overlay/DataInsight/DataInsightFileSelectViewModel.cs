/*
 * Drives the first step of the data-insight wizard, where the user picks a source either as a
 * CSV/TSV file (drop or browse) or as an existing dataset from a tree. File paths that pass the
 * size check go straight on through GoNextEvent. A dataset choice is only stored and enables the
 * Next button, whose OnNext override forwards that stored dataset. Accepted extensions come from
 * the same resource filter string that the browse dialog uses. IsAvailableFileSizeAsync is the
 * shared size gate for all three paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Utility;

namespace SodaGui.ViewModels.Overlay.DataInsight
{
    /// <summary>
    /// Wizard for file/dataset selection
    /// </summary>
    public class DataInsightFileSelectViewModel : DataInsightWizardViewModelBase
    {
        #region Variables

        /// <summary>
        /// Filter string handed unchanged to the open-file dialog; GetSupportExtension reads the
        /// drop extensions from the same resource, so both stay in step.
        /// </summary>
        private string fileFilter;
        private List<string> supportExtension;
      
        /// <summary>
        /// Turned off while the browse dialog is open, so a drop cannot start a second selection at
        /// the same time.
        /// </summary>
        private bool canFileDrop;
        public bool CanFileDrop
        {
            get { return canFileDrop; }
            set { SetProperty(ref canFileDrop, value); }
        }

       
        /// <summary>
        /// Only OnDatasetSelectChange sets this to true, and only after the selected dataset's file
        /// exists and passes the size check.
        /// </summary>
        private bool canTransitionNext;
        public bool CanTransitionNext
        {
            get { return canTransitionNext; }
            set { SetProperty(ref canTransitionNext, value); }
        }

        /// <summary>
        /// Set by OnTabChanged: hidden on the file tab and shown on the dataset tab.
        /// </summary>
        private bool isNextButtonVisible;
        public bool IsNextButtonVisible
        {
            get
            {
                return isNextButtonVisible;
            }
            set
            {
                SetProperty(ref isNextButtonVisible, value);
            }
        }

        /// <summary>
        /// Empty when Next is enabled or nothing usable is selected; holds the file-too-large
        /// message when the size check rejects a dataset.
        /// </summary>
        private string nextButtonTooltipMessage;
        public string NextButtonTooltipMessage
        {
            get
            {
                return nextButtonTooltipMessage;
            }
            set
            {
                SetProperty(ref nextButtonTooltipMessage, value);
            }
        }

        /// <summary>
        /// Assigned only when a dataset is accepted in OnDatasetSelectChange, and sent on by OnNext
        /// in place of the command parameter.
        /// </summary>
        private DataSet selectedDataSet;

        #endregion
        //--------------------------------------------------------------------
        #region Initialize/Dispose
        public DataInsightFileSelectViewModel(IEnumerable<ModelListItem> datasetList) : base(InsightPhase.INPUT)
        {
            this.fileFilter = Resources.IDS_ProjectTop_CSVTSVFilter;
            this.supportExtension = this.GetSupportExtension(Resources.IDS_ProjectTop_CSVTSVFilter);

            this.CanFileDrop = true;
            this.CanTransitionNext = false;

            this.DropCmd = new SimpleCommand(this.OnDrop);
            this.BrowseCmd = new SimpleCommand(this.OnBrowse);
            this.ReferCreationManualCmd = new SimpleCommand(this.OnReferManual);

            // The dataset list may be shown when no feature info is loaded, or when that info
            // grants permission 24.
            var canUseDatasetList = SettingManager.UsedFeatureInfo == null || (SettingManager.UsedFeatureInfo.HasLicensedPermission(24u));
            this.CanDisplayDatasetList = canUseDatasetList;
            this.DisplayDatasetList = this.GetDatasetList(datasetList);

            this.TabSelectionChanged = new SimpleCommand(this.OnTabChanged);
            this.DatasetSelectionChanged = new SimpleCommand(this.OnDatasetSelectChange);
        }

        /// <summary>
        /// Ignores the command parameter and passes the stored dataset to the base transition,
        /// because the Next button is only used on the dataset tab.
        /// </summary>
        protected override void OnNext(object parameter)
        {
            base.OnNext(this.selectedDataSet);
        }
        #endregion
        //--------------------------------------------------------------------
        #region Private

        private List<string> GetSupportExtension(string filter)
        {
            // Reads a dialog filter of the form "description|pattern|description|pattern"; an
            // empty or null filter gives an empty list.
            List<string> result = new List<string>();

            if (!string.IsNullOrEmpty(filter))
            {
                var filterList = filter.Split('|');
                // Patterns sit at the odd indexes. For "CSV (*.csv)|*.csv|TSV (*.tsv)|*.tsv" the
                // loop visits "*.csv" and "*.tsv" and returns [".csv", ".tsv"]. Everything from
                // the first dot onward is kept.
                for (int i = 1; i < filterList.Count(); i += 2)
                {
                    var extensionStart = filterList[i].IndexOf('.');
                    if (extensionStart >= 0)
                    {
                        result.Add(filterList[i].Substring(extensionStart));
                    }
                }
            }

            return result;
        }
     
        private List<DatasetFolderTreeItem> GetDatasetList(IEnumerable<ModelListItem> datasetList)
        {
            // Builds a two-level tree: folders hold their dataset children, and plain items carry
            // their single dataset directly.
            List<DatasetFolderTreeItem> treeItems = new List<DatasetFolderTreeItem>();

            if (datasetList == null)
            {
                return treeItems;
            }

            foreach (var item in datasetList)
            {
                // Stops at the first margin item: that item and every item after it are left out
                // of the tree.
                if (item.IsMarginItem)
                {
                    return treeItems;
                }

                DatasetFolderTreeItem treeItem = new DatasetFolderTreeItem();
                treeItem.Name = item.SortTitle;
                if (item.IsFolder)
                {
                    treeItem.IsFolder = true;
                    treeItem.Children = new DatasetFolderTreeItem();
                    // Training entries marked as dummy are skipped, so a folder can end up with no
                    // children.
                    foreach (var learning in item.ProjectLearnItems)
                    {
                        if (learning.IsDummyTrainingItem == false)
                        {
                            DatasetFolderTreeItem childItem = new DatasetFolderTreeItem();
                            childItem.Name = learning.Name;
                            // The `as` cast leaves Dataset null when the learn object is not a
                            // DataSet; OnDatasetSelectChange then rejects the selection.
                            childItem.Dataset = learning.LearnObjectBase as DataSet;
                            childItem.IsChildren = true;
                            treeItem.Children.Add(childItem);
                        }
                    }
                }
                else
                {
                    // A non-folder entry shows the dataset of its first learn item.
                    treeItem.Dataset = item.ProjectLearnItems.FirstOrDefault().LearnObjectBase as DataSet;
                }

                treeItems.Add(treeItem);
            }
            return treeItems;
        }

        /// <summary>
        /// Returns true only when the file is under 20,971,520 bytes (20 MiB); a file exactly at
        /// that size is rejected.
        /// </summary>
        private async Task<bool> IsAvailableFileSizeAsync(string filePath,bool showAlert=true)
        {
            if (FileUtility.GetFileSize(filePath) >= 20971520L)
            {
                // With showAlert false (used for tree selections) nothing is shown, and the caller
                // reports the problem through the tooltip.
                if (showAlert)
                {
                    var state =
                            await MsgBoxPresenter.ShowMessageBoxAsync(
                                "IDS_ErrorMsg_InsightSourceFileSizeToLarge",
                                null,
                                Resources.IDS_ErrorMsg_InsightSourceFileSizeToLarge,
                                MsgButtonStyle.OK,
                                HorizontalAlignment.Center,
                                MsgBoxTextColor.Black,
                                null,
                                null,
                                false,
                                true,
                                true,
                                false,
                                null,
                                "",
                                "",
                                "",
                                "",
                                true,
                                true);

                    // Any result other than OK runs the wizard's back command. The method returns
                    // false either way, so the caller never advances.
                    if (state != MsgResultState.OK)
                    {
                        this.BackCommand?.Execute(null);
                    }
                }
                return false;
            }
            return true;
        }
        #endregion
        //--------------------------------------------------------------------
        #region Commands

        public ICommand DropCmd { get; }
        private async void OnDrop(object parameter)
        {
            // A drop parameter that is not a string array becomes null before the
            // supported-extension lookup.
            var dropPaths = parameter as string[];
            var trainingDataPath = FileUtility.GetFirstPath(dropPaths, this.supportExtension.ToArray());
         
            // The first supported dropped path goes forward only if it passes the size check,
            // which may show an alert.
            if (await this.IsAvailableFileSizeAsync(trainingDataPath))
            {
                this.GoNextEvent.Invoke(trainingDataPath);
            }
            
        }

        public ICommand BrowseCmd { get; }
        private async void OnBrowse(object parameter)
        {
            LogSendManager.TrackEvent("InsightFileBrowse");

            try
            {
                // The finally block turns dropping back on even when the dialog is cancelled and
                // the method returns early.
                this.CanFileDrop = false;

                var ofd = new OpenFileDialog();

                ofd.Filter = this.fileFilter;
                // FilterIndex is 1-based, so the first description/pattern pair is preselected.
                ofd.FilterIndex = 1;

                if (ofd.ShowDialog() != true)
                {
                    return;
                }

                // The chosen file gets the same size check as a dropped file before the wizard
                // moves on.
                if (await this.IsAvailableFileSizeAsync(ofd.FileName))
                {
                    this.GoNextEvent.Invoke(ofd.FileName);
                }
            }
            finally
            {
                this.CanFileDrop = true;
            }
        }

        public ICommand ReferCreationManualCmd { get; }

        private void OnReferManual(object parameter)
        {
            LogSendManager.TrackEvent("ReferManual_HowToCreateData");
            // The manual's path is built from the tutorial documents folder and a
            // resource-relative file name, and is opened with the shell's default handler.
            var path = Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_CreateDatasetManual_Path);
            try
            {
                // Any failure to launch the document is caught and shown as an overlay error
                // instead of being rethrown.
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed",
                                          null,
                                          Resources.IDS_ErrorMsg_FileOpenFailed,
                                          null,
                                          MsgButtonStyle.OK,
                                          HorizontalAlignment.Center,
                                          MsgBoxTextColor.Black,
                                          null,
                                          null,
                                          true,
                                          true,
                                          false,
                                          null,
                                          "",
                                          "",
                                          "",
                                          "",
                                          false,
                                          true);
            }
        }
        #endregion
        //--------------------------------------------------------------------
        #region Dataset Listing

        public bool CanDisplayDatasetList { get; set; }
        public List<DatasetFolderTreeItem> DisplayDatasetList { get; private set; }
      
        public ICommand TabSelectionChanged { get; }
        /// <summary>
        /// The parameter is the tab index sent by the view; values other than the two known ids are
        /// ignored.
        /// </summary>
        private void OnTabChanged(object parameter)
        {
            if (!(parameter is int))
            {
                return;
            }
            var numParameter = (int)parameter;
            const int FILE_VIEW_ID = 0;
            const int DATA_VIEW_ID = 1;
            if (numParameter == FILE_VIEW_ID)
            {
                LogSendManager.TrackEvent("FileViewTypeChanged:File");
                this.IsNextButtonVisible = false;
                return;
            }
            if (numParameter == DATA_VIEW_ID)
            {
                LogSendManager.TrackEvent("FileViewTypeChanged:Dataset");
                this.IsNextButtonVisible = true;
                return;
            }
        }

        public ICommand DatasetSelectionChanged { get; }
        /// <summary>
        /// Re-validates on every tree selection, so selecting a folder node (no dataset) turns Next
        /// off again.
        /// </summary>
        private async void OnDatasetSelectChange(object parameter)
        {
            if (!(parameter is DatasetFolderTreeItem))
            {
                return;
            }

            var item = (DatasetFolderTreeItem)parameter;

            // Both conditions are needed: a tree item may have no dataset, and the dataset's
            // output file may no longer exist on disk.
            if (item.Dataset != null && FileUtility.ExistsFile(item.Dataset.DatasetOutputPath) == true)
            {
                // The size check runs silently here; the limit message is shown as the Next button
                // tooltip instead of a dialog.
                if (await this.IsAvailableFileSizeAsync(item.Dataset.DatasetOutputPath, false))
                {
                    this.selectedDataSet = item.Dataset;
                    this.CanTransitionNext = true;
                    this.NextButtonTooltipMessage = string.Empty;
                }
                else
                {
                      this.CanTransitionNext = false;
                    this.NextButtonTooltipMessage = Resources.IDS_ErrorMsg_InsightSourceFileSizeToLarge;
                }
            }
            else
            {
               
                this.CanTransitionNext = false;
               this.NextButtonTooltipMessage =string.Empty;
            }
        }
        #endregion
    }
}
