/*
 * Drives a wizard step where the user picks one dataset column, such as the target, time series or
 * timeline column. A column-select wrapper is attached through SetWrapperPage. LoadPage then fills
 * TargetItemList from a preview of the dataset's columns and reads the step title, description and
 * selection index from the wrapper. Clicking a column marks it as the only target. OnNext writes
 * the choice to the model and to the DataSet field that matches the page type, and moves on only
 * when the wrapper reports its input satisfied. Coming back to the step trims the multi-step
 * column list back to this step's index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Collections.ObjectModel;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Bases;
using SodaGui.Interface;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.Properties;
using SodaGui.ViewModels.Commands;
using SodaGui.Views.Overlay;

using SodaCoreWrapper;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class TemplateSelectTargetViewModel : TemplateWizardPageViewModelBase, ITemplatePageViewModel
    {
        /// <summary>
        /// Backing fields for the notifying properties below; canNext becomes true once a column
        /// has been clicked, and this class never sets it back to false.
        /// </summary>
        private ObservableCollection<DispColumnItem> targetItemList;
        private bool canNext;
        private string inputFileName;

        public TemplateSelectTargetViewModel(SodaGui.Models.DataSet dt) : base(dt)
        {
            SelectTargetCmd = new SimpleCommand(OnSelectTarget);
            TargetItemList = new ObservableCollection<DispColumnItem>();
            Model = new TemplateSelectTargetModel();
            // Set once here and never changed by this class, so the Single check in OnSelectTarget
            // always passes.
            this.ColumnSelectableMode = TemplateColumnSelectableMode.Single;
            // Stays Normal until LoadPage asks the model for the page type that the wrapper
            // describes.
            this.ColumnSelectType = WzdColumnSelectPageTypeIDs.Normal;
            this.CanNext = false;
            this.InputFileName = string.Empty;
        }

        public TemplateSelectTargetModel Model { get; private set; }
        public ICommand SelectTargetCmd { get; private set; }

        /// <summary>
        /// Set by SetWrapperPage and read by LoadPage, ReturnLoadPage and OnNext, so it must be
        /// attached before the page is loaded.
        /// </summary>
        public WzpColumnSelectWrapper ColumnSelectWrap { get; private set; }

        public TemplateColumnSelectableMode ColumnSelectableMode { get; private set; }

        public WzdColumnSelectPageTypeIDs ColumnSelectType { get; private set; }

        public string SelectedColumnName { get; set; }

        public string InputFileName
        {
            get { return this.inputFileName; }
            private set { SetProperty(ref this.inputFileName, value); }
        }

        public bool CanNext
        {
            get { return this.canNext; }
            private set { SetProperty(ref this.canNext, value); }
        }

        public ObservableCollection<DispColumnItem> TargetItemList
        {
            get { return this.targetItemList; }
            set { SetProperty(ref this.targetItemList, value); }
        }
        /// <summary>
        /// Position of this step among the multi-step column choices, read from the wrapper;
        /// SelectionIndexSetting keeps only that many entries in Dataset.SelectedColumnNames.
        /// </summary>
        public int SelectionIndex { get; set; }

        public override void LoadPage(object obj)
        {
            try
            {
                // LoadFile replaces the collection; if it fails, this cleared list stays, so no
                // columns from an earlier load remain shown.
                this.TargetItemList.Clear();
                this.LoadFile();
                // The page type chosen here decides in OnNext which DataSet field receives the
                // chosen column.
                this.ColumnSelectType = Model.GetColumnType(this.ColumnSelectWrap);

                if (this.ColumnSelectWrap != null)
                {
                    this.Title = this.ColumnSelectWrap.GetStepTitle().ToString();
                    this.Description = this.ColumnSelectWrap.GetStepDesc().ToString();
                    // Shows only the file name of the first source path; FirstOrDefault yields
                    // null when the dataset has no source paths.
                    this.InputFileName = FileUtility.GetFileName(this.Dataset.DatasetSourcePathList.FirstOrDefault());
                    this.SelectionIndex = this.ColumnSelectWrap.GetSelectionIndex();
                    // Drops column names recorded for this step or later ones, so a reload keeps
                    // only the choices of earlier steps.
                    SelectionIndexSetting();
                    
                }
            }
            catch(Exception e)
            {
                Logger.Error($"[Error] TemplateSelectTargetViewModel LoadPage Error='{e.Message}'");
            }
            finally
            {
                // Runs in finally so the wait spinner that base OnNext put on the second overlay
                // layer is closed even when loading fails.
                base.LoadPage(obj);
            }
        }

        public override void ReturnLoadPage(object obj)
        {
            // Coming back to the step runs the same trim as LoadPage; it reads the wrapper
            // directly and relies on SetWrapperPage having attached it.
            this.SelectionIndex = this.ColumnSelectWrap.GetSelectionIndex();
            SelectionIndexSetting();
            base.ReturnLoadPage(obj);
        } 

        /// <summary>
        /// Attaches the wrapper only if it is a column-select wrapper; any other step type returns
        /// false and leaves the previous wrapper in place.
        /// </summary>
        public bool SetWrapperPage(WizardStepPageWrapper stepPageWrap)
        {
            bool bRet = false;
            try
            {
                if (stepPageWrap is WzpColumnSelectWrapper)
                {
                    this.ColumnSelectWrap = (WzpColumnSelectWrapper)stepPageWrap;
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                string errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] TemplateSelectTargetVM_SetWrapperPage ErrorMessage = '{errMsg}'");
                bRet = false;
            }

            return bRet;
        }

        private void LoadFile()
        {
            try
            {
                // Preview column data keyed by string, which the model turns into the displayed
                // column items for this wrapper.
                Dictionary<string, string[]> ColumnsDictionary = DatasetWrapperUtility.GetDatasetPreviewColumnList(this.ColumnSelectWrap);
                this.TargetItemList = this.Model.GetDatasetColumnCollection(this.ColumnSelectWrap, ColumnsDictionary);
            }
            catch(Exception e)
            {
                string msg = Resources.IDS_CommonError;
                // On failure the common error box is shown, and when the user closes it every open
                // overlay layer is closed; the exception is not rethrown, so LoadPage carries on.
                MsgBoxPresenter.ShowOverlayMessageBox("", null, msg, (state, param) =>
                {
                    this.CloseAllView();
                    return;
                });
                Logger.Error($"[Error] TemplateSelectTargetViewModel OnSelectTarget Error='{e.Message}'");
            }
        }

        private void OnSelectTarget(object parameter)
        {
            try
            {
                // Every item is cleared first, which makes the selection exclusive; because the
                // clicked item was just cleared too, the toggle below always leaves it marked as
                // target.
                if (parameter != null && ColumnSelectableMode == TemplateColumnSelectableMode.Single)
                {
                    foreach (DispColumnItem items in TargetItemList)
                    {
                        items.IsTarget = false;
                    }

                    DispColumnItem selectItem = parameter as DispColumnItem;
                    string columnName = selectItem.Name;
                    selectItem.IsTarget = !selectItem.IsTarget;
                    // Enables Next once any column has been picked.
                    this.CanNext = true;
                    LogSendManager.TrackEvent("OnSelectTarget");
                }   
            }
            catch (Exception e)
            {
                string msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("", null, msg, (state, param) =>
                {
                    this.CloseAllView();
                    return;
                });
                Logger.Error($"[Error] TemplateSelectTargetViewModel OnSelectTarget Error='{e.Message}'");
            }
        }
        protected override void OnNext(object parameter)
        {
            try
            {
                // Takes the first item marked as target; OnSelectTarget keeps at most one item
                // marked.
                string selectColumn = this.TargetItemList.Where(item => item.IsTarget).FirstOrDefault().Name;

                switch (this.ColumnSelectType)
                {
                    case WzdColumnSelectPageTypeIDs.Target:
                        this.Model.SetSelectedColumn(this.ColumnSelectWrap, selectColumn);
                        this.Dataset.TargetColumnName = selectColumn;
                        LogSendManager.SetLogElement(LogKeyName.TemplateTargetColumnName, selectColumn);
                        break;
                    case WzdColumnSelectPageTypeIDs.TimeSeries:
                        this.Model.SetSelectedColumn(this.ColumnSelectWrap, selectColumn);
                        this.Dataset.TargetTimelineSeriesName = selectColumn;
                        break;
                    case WzdColumnSelectPageTypeIDs.Timeline:
                        this.Model.SetSelectedColumn(this.ColumnSelectWrap, selectColumn);
                        this.Dataset.TimelineColumnName = selectColumn;
                        LogSendManager.SetLogElement(LogKeyName.BaseTimeColumnName, selectColumn);       
                        break;
                    // Multi-step pages pass the names chosen at earlier steps to the model and
                    // then append this step's choice. For example, with two earlier names and
                    // SelectionIndex 2, the new choice becomes the third entry.
                    // SelectionIndexSetting trims that list again when the user comes back to this
                    // step.
                    case WzdColumnSelectPageTypeIDs.MultiSteps:
                        this.Model.SetSelectedColumn(this.ColumnSelectWrap, this.Dataset.SelectedColumnNames, selectColumn);
                        this.Dataset.SelectedColumnNames.Add(selectColumn);
                        break;
                    case WzdColumnSelectPageTypeIDs.Normal:
                        this.Model.SetSelectedColumn(this.ColumnSelectWrap, selectColumn);
                        break;
                    default:
                        this.Model.SetSelectedColumn(this.ColumnSelectWrap, selectColumn);
                        break;
                }
                // If the wrapper does not accept the input, nothing is committed and the page
                // stays where it is without any message.
                if (this.ColumnSelectWrap.IsPageInputSatisfied())
                {
                    this.ColumnSelectWrap.Commit();  
                    base.OnNext(parameter);
                }
            }
            catch (Exception e)
            {
                string msg = Resources.IDS_CommonError;
                // Unlike the other handlers, this error box closes no overlays, so the user stays
                // on the page.
                MsgBoxPresenter.ShowOverlayMessageBox("", null, msg, null);
                Logger.Error($"[Error] TemplateSelectTargetViewModel OnSelectTarget Error='{e.Message}'");
            }
        }

        private void SelectionIndexSetting()
        {
            try
            {
                // Walks backward so RemoveAt does not shift indices not yet visited. For example,
                // four names with SelectionIndex 2 removes indices 3 and 2 and leaves two; a
                // SelectionIndex of 0 or below empties the list.
                for (int i = this.Dataset.SelectedColumnNames.Count - 1; i >= 0; i--)
                {
                    if(i >= this.SelectionIndex)
                    {
                        this.Dataset.SelectedColumnNames.RemoveAt(i);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] TemplateSelectTargetViewModel SelectionIndexSetting Error='{e.Message}'");
            }
        }
    }
}
