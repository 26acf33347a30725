/*
 * Backs a wizard page that only shows a preview of the dataset's columns. SetWrapperPage binds a
 * WzpDataPreviewWrapper. LoadPage then takes the title, description and preview columns from that
 * wrapper and fills DispColumnList with unmarked items. OnNext commits the wrapper when its input
 * is satisfied and then advances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using SodaCoreWrapper;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels.Overlay.Dataset.Template
{
    public class TemplateDataPreviewViewModel : TemplateWizardPageViewModelBase , ITemplatePageViewModel
    {
        public TemplateDataPreviewModel Model { get; private set; }
        public WzpDataPreviewWrapper DataPreviewWrapper { get; private set; }

        /// <summary>
        /// The view binds to this single instance; only its contents are replaced, so the bindings
        /// survive reloads.
        /// </summary>
        public ObservableCollection<DispColumnItem> DispColumnList { get; private set; }

        public TemplateDataPreviewViewModel(DataSet dt) : base(dt)
        {
            this.DispColumnList = new ObservableCollection<DispColumnItem>();
            this.Model = new TemplateDataPreviewModel();
        }

        public bool SetWrapperPage(WizardStepPageWrapper stepPageWrap)
        {
            bool ret = false;
            try
            {
                // Other wrapper types return false and leave the earlier wrapper bound.
                if (stepPageWrap is WzpDataPreviewWrapper)
                {
                    this.DataPreviewWrapper = (WzpDataPreviewWrapper)stepPageWrap;
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] TemplateDataPreviewViewModel_SetWrapperPage ErrorMessage = '{0}'", errorMessage));
                ret = false;
            }
            return ret;
        }

        public override void LoadPage(object obj)
        {
            try
            {
                // Without a bound wrapper, the page keeps its previous title and columns, and
                // base.LoadPage still runs from the finally block.
                if (this.DataPreviewWrapper != null)
                {
                    this.Title = this.DataPreviewWrapper.GetStepTitle().ToString();
                    this.Description = this.DataPreviewWrapper.GetStepDesc().ToString();

                    Dictionary<string, string[]> previewColumnDictionary = DatasetWrapperUtility.GetDatasetPreviewColumnList(this.DataPreviewWrapper);
                    this.CreateDispColumnList(previewColumnDictionary);
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                // When loading fails, the user gets the common error box, and closing it shuts all
                // views.
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg, (state, param) =>
                {
                    this.CloseAllView();
                });
                Logger.Error(string.Format("[Error] TemplateDataPreviewViewModel LoadPage Error='{0}'", ex.Message));
            }
            finally
            {
                base.LoadPage(obj);
            }
        }

        protected override void OnNext(object parameter)
        {
            try
            {
                // Advancing does not depend on this check: base.OnNext runs whether or not Commit
                // was called.
                if (this.DataPreviewWrapper.IsPageInputSatisfied())
                {
                    this.DataPreviewWrapper.Commit();
                }
                base.OnNext(parameter);
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateDataPreviewViewModel OnNext Error='{0}'", ex.Message));
            }
        }

        private void CreateDispColumnList(Dictionary<string, string[]> columnDictionary)
        {
            try
            {
                // Rebuilt from scratch on each load, so the list mirrors only the latest preview
                // from the wrapper.
                this.DispColumnList.Clear();
                foreach (var column in columnDictionary)
                {
                    var name = column.Key;
                    var preview = column.Value;
                    // Preview columns are never marked; every item is built with false both for
                    // this flag and for the second argument.
                    bool isTarget = false;
                    var item = new DispColumnItem(name, false, isTarget, preview);
                    this.DispColumnList.Add(item);
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateDataPreviewViewModel CreateDispColumnList Error='{0}'", ex.Message));
            }
        }

    }
}
