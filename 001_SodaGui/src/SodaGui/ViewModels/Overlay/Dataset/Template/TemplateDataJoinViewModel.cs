/*
 * Drives a wizard page on which the user picks a single join key column from the dataset's current
 * columns. SetWrapperPage must first bind a WzpDataJoinWrapper, because LoadPage,
 * CreateDispColumnList and OnNext all reach the wrapper through the model. LoadPage rebuilds
 * TargetItemList, enabling only candidate columns, and chooses which source file name to show.
 * OnSelectTarget marks one item and enables Next. OnNext hands the chosen column to the model,
 * commits, and appends it to the dataset's shared DatajoinColumnNameList, which a Main-type page
 * clears so that each join sequence starts empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SodaCoreWrapper;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.ViewModels.Commands;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaGui.Models;
using SodaGui.Properties;

namespace SodaGui.ViewModels.Overlay.Dataset.Template
{
    public class TemplateDataJoinViewModel : TemplateWizardPageViewModelBase , ITemplatePageViewModel
    {
        public TemplateDataJoinModel Model { get; private set; }

        public ICommand SelectTargetCmd { get; private set; }

        public WzpDataJoinWrapper DataJoinWrap { get; private set; }
        private ObservableCollection<DispColumnItem> targetItemList;
        /// <summary>
        /// Starts false and is set true by the first selection; nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool isEnableNext;
        public bool IsEnableNext
        {
            get { return isEnableNext; }
            set { this.SetProperty(ref isEnableNext, value); }
        }
        /// <summary>
        /// Shows the dataset's first source file on a Main page and its second source file on other
        /// join pages.
        /// </summary>
        private string inputFileName;
        public string InputFileName
        {
            get { return this.inputFileName; }
            private set { this.SetProperty(ref this.inputFileName, value); }
        }

        public ObservableCollection<DispColumnItem> TargetItemList
        {
            get { return targetItemList; }
            set { this.SetProperty(ref targetItemList, value); }
        }

        /// <summary>
        /// True only when the bound wrapper reports the Main join page type; it is refreshed on
        /// each LoadPage that has a wrapper.
        /// </summary>
        public bool IsFirstJoinColumnSelect { get; private set; }

        public TemplateDataJoinViewModel(SodaGui.Models.DataSet dt) : base(dt)
        {
            this.TargetItemList = new ObservableCollection<DispColumnItem>();
            this.Model = new TemplateDataJoinModel();

            this.SelectTargetCmd = new SimpleCommand(this.OnSelectTarget);

            this.IsFirstJoinColumnSelect = false;
            this.IsEnableNext = false;
            this.InputFileName = string.Empty;
        }

        public bool SetWrapperPage(WizardStepPageWrapper stepPageWrap)
        {
            bool ret = false;
            try
            {
                // Any other wrapper type returns false and leaves the previously bound
                // DataJoinWrap in place.
                if (stepPageWrap is WzpDataJoinWrapper)
                {
                    this.DataJoinWrap = (WzpDataJoinWrapper)stepPageWrap;
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] TemplateDataJoinViewModel_SetWrapperPage ErrorMessage = '{0}'", errorMessage));
                ret = false;
            }
            return ret;
        }

        public override void LoadPage(object obj)
        {
            try
            {
                // ValueComboBoxの中身をリフレッシュする
                this.TargetItemList.Clear();
                Dictionary<string, string[]> currentColumnDictionary = this.Model.GetCurrentColumnList(this.DataJoinWrap);
                // CreateDispColumnList clears the list again, so the Clear above only takes effect
                // when fetching the columns throws.
                this.CreateDispColumnList(currentColumnDictionary);
                if (this.DataJoinWrap != null)
                {
                    this.Title = this.DataJoinWrap.GetStepTitle().ToString();
                    this.Description = this.DataJoinWrap.GetStepDesc().ToString();
                    this.IsFirstJoinColumnSelect = this.DataJoinWrap.GetJoinPageType() == WzdJoinPageTypeIDs.Main;
                    if (this.IsFirstJoinColumnSelect)
                    {
                        // A Main page starts a new join sequence, so the column names recorded by
                        // earlier OnNext calls are discarded here.
                        this.Dataset.DatajoinColumnNameList.Clear();
                        if (this.Dataset.DatasetSourcePathList.Any())
                            this.InputFileName = FileUtility.GetFileName(this.Dataset.DatasetSourcePathList.FirstOrDefault());
                    }
                    else
                    {
                        // With fewer than two source paths, the previous file name stays on
                        // screen.
                        if (1 < this.Dataset.DatasetSourcePathList.Count)
                            this.InputFileName = FileUtility.GetFileName(this.Dataset.DatasetSourcePathList[1]);
                    }
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                // After a load failure, closing the message box shuts every view, and
                // base.LoadPage still runs from the finally block.
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg, (state, param) =>
                {
                    this.CloseAllView();
                });
                Logger.Error(string.Format("[Error] TemplateDataJoinViewModel LoadPage Error='{0}'", ex.Message));
            }
            finally
            {
                base.LoadPage(obj);
            }
        }

        public override void ReturnLoadPage(object obj)
        {
            // Returning to this page blanks the DatasetStat log element before the base handling
            // runs.
            LogSendManager.SetLogElement(LogKeyName.DatasetStat, "");
            
            base.ReturnLoadPage(obj);
        }

        private void CreateDispColumnList(Dictionary<string, string[]> columnDictionary)
        {
            try
            {
                this.TargetItemList.Clear();
                // A column is enabled only when its name is in the model's candidate list. For
                // example, with columns A, B and C and candidate list B, only B is selectable,
                // although every column still gets an item with its preview values.
                var canddColumnList = this.Model.GetCandidateColumnList(this.DataJoinWrap);
                foreach (var column in columnDictionary)
                {
                    var name = column.Key;
                    var preview = column.Value;
                    bool isEnable = canddColumnList.Contains(name);
                    var item = new DispColumnItem(name, false, isEnable, preview);
                    this.TargetItemList.Add(item);
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateDataJoinViewModel CreateDispColumnList Error='{0}'", ex.Message));
            }
        }


        private void OnSelectTarget(object parameter)
        {
            try
            {
                if (parameter != null)
                {
                    // radio buttonのように
                    foreach (var item in this.TargetItemList)
                    {
                        item.IsTarget = false;
                    }

                    // A parameter that is not a DispColumnItem gives null here, so reading Name
                    // throws after all items were cleared, and the catch shows the error.
                    var clickedItem = parameter as DispColumnItem;
                    var currentColName = clickedItem.Name;
                    clickedItem.IsTarget = !clickedItem.IsTarget;
                    IsEnableNext = true;

                    LogSendManager.TrackEvent("OnSelectTarget");
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateDataJoinViewModel OnSelectTarget Error='{0}'", ex.Message));
            }
        }

        protected override void OnNext(object parameter)
        {
            try
            {
                // With no item marked, FirstOrDefault returns null and reading Name throws, which
                // lands in the catch with the common error.
                string selectedColumn = this.TargetItemList.FirstOrDefault(item => item.IsTarget).Name;
                this.Model.SetSelectedColumn(this.DataJoinWrap, selectedColumn);
                // The column is committed, recorded and the wizard advanced only when the wrapper
                // accepts the input; otherwise the page stays as it is without any message.
                if (this.DataJoinWrap.IsPageInputSatisfied())
                {
                    this.DataJoinWrap.Commit();
                    // Appended after Commit, so DatajoinColumnNameList holds one name per
                    // committed join page, in page order.
                    this.Dataset.DatajoinColumnNameList.Add(selectedColumn);
                    base.OnNext(parameter);
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateDataJoinViewModel OnNext Error='{0}'", ex.Message));
            }
        }

    }
}
