/*
 * Backs a wizard page where the user picks a time unit for the dataset and sees its column
 * preview. After SetWrapperPage binds a WzpTimeUnitSelectWrapper, LoadPage asks the model for the
 * units the wrapper allows and wraps each unit with its display string in
 * SelectableTimeunitItemCollection. It then marks the first item as selected and applies it.
 * OnTimeUnitSelected sends a newly picked unit to the model, rebuilds DispColumnList from the
 * refreshed preview, and remembers the applied unit in CurrentTimeUnitType, so picking the same
 * unit again does nothing. OnNext commits when the wrapper's input is satisfied and advances
 * either way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using SodaCoreWrapper;
using SodaGui.Interface;
using SodaGui.Models.Overlay.Dataset.Template;
using SodaGui.ViewModels.Commands;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;

namespace SodaGui.ViewModels.Overlay.Dataset.Template
{
    public class TemplateTimeUnitSelectViewModel : TemplateWizardPageViewModelBase , ITemplatePageViewModel
    {
        public ICommand TimeUnitSelectCmd { get; private set; }

        public WzpTimeUnitSelectWrapper TimeUnitSelectWrap { get; private set; }
        public TemplateTimeUnitSelectModel Model { get; private set; }

        /// <summary>
        /// Replaced in full by LoadPage with the model's list; the items are built in this list's
        /// order.
        /// </summary>
        public List<TimeUnitType> AvailableUnitTypeList { get; private set; }
        public ObservableCollection<SelectableTimeUnitItem> SelectableTimeunitItemCollection { get; private set; }

        public ObservableCollection<DispColumnItem> DispColumnList { get; private set; }

        /// <summary>
        /// Starts as UNSPECIFIED, so the first unit applied is not treated as a repeat unless that
        /// unit is UNSPECIFIED itself.
        /// </summary>
        public TimeUnitType CurrentTimeUnitType { get; private set; }

        public TemplateTimeUnitSelectViewModel(SodaGui.Models.DataSet dt): base(dt)
        {
            this.Model = new TemplateTimeUnitSelectModel();
            this.AvailableUnitTypeList = new List<TimeUnitType>();
            this.SelectableTimeunitItemCollection = new ObservableCollection<SelectableTimeUnitItem>();
            this.DispColumnList = new ObservableCollection<DispColumnItem>();
            this.TimeUnitSelectCmd = new SimpleCommand(this.OnTimeUnitSelected);
            this.CurrentTimeUnitType = TimeUnitType.UNSPECIFIED;
        }

        public bool SetWrapperPage(WizardStepPageWrapper stepPageWrap)
        {
            bool ret = false;
            try
            {
                // Other wrapper types return false and keep the earlier wrapper bound.
                if (stepPageWrap is WzpTimeUnitSelectWrapper)
                {
                    this.TimeUnitSelectWrap = (WzpTimeUnitSelectWrapper)stepPageWrap;
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] TemplateTimeUnitSelectViewModel_SetWrapperPage ErrorMessage = '{0}'", errorMessage));
                ret = false;
            }
            return ret;
        }

        public override void LoadPage(object obj)
        {
            try
            {
                if (this.TimeUnitSelectWrap != null)
                {
                    this.Title = this.TimeUnitSelectWrap.GetStepTitle().ToString();
                    this.Description = this.TimeUnitSelectWrap.GetStepDesc().ToString();

                    this.AvailableUnitTypeList = this.Model.GetAvailableUnits(this.TimeUnitSelectWrap);
                    foreach (var unitType in AvailableUnitTypeList)
                    {
                        var unitString = this.Model.GetTimeUnitTypeString(unitType);
                        SelectableTimeUnitItem item = new SelectableTimeUnitItem(unitType, unitString);
                        SelectableTimeunitItemCollection.Add(item);
                    }

                    // With no available units, FirstOrDefault returns null and this line throws,
                    // so the catch shows the error and closes all views. Otherwise the first
                    // listed unit becomes the default.
                    SelectableTimeunitItemCollection.FirstOrDefault().IsSelected = true;
                    // Calling the handler directly applies the default unit to the model and
                    // builds the first preview, so the columns shown match the preselected item.
                    OnTimeUnitSelected(SelectableTimeunitItemCollection.FirstOrDefault());
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg, (state, param) =>
                {
                    this.CloseAllView();
                });
                Logger.Error(string.Format("[Error] TemplateTimeUnitSelectViewModel LoadPage Error='{0}'", ex.Message));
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
                // base.OnNext runs even when this check fails; only Commit depends on it.
                if (this.TimeUnitSelectWrap.IsPageInputSatisfied())
                {
                    this.TimeUnitSelectWrap.Commit();
                }
                base.OnNext(parameter);
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateTimeUnitSelectViewModel LoadPage Error='{0}'", ex.Message));
            }
        }

        private void OnTimeUnitSelected(object parameter)
        {
            try
            {
                // A parameter that is not a SelectableTimeUnitItem gives null and is ignored.
                SelectableTimeUnitItem item = parameter as SelectableTimeUnitItem;
                if (item != null)
                {
                    // Picking the current unit again returns early, skipping both the model call
                    // and the preview rebuild.
                    if (this.CurrentTimeUnitType == item.Type)
                    {
                        return;
                    }

                    this.Model.SetTimeUnitType(this.TimeUnitSelectWrap, item.Type);

                    Dictionary<string, string[]> previewColumnDictionary = DatasetWrapperUtility.GetDatasetPreviewColumnList(this.TimeUnitSelectWrap);
                    this.CreateDispColumnList(previewColumnDictionary);

                    // Recorded only after the model call and the preview have succeeded, so if
                    // either throws, the unit is not remembered and picking it again retries.
                    this.CurrentTimeUnitType = item.Type;
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateTimeUnitSelectViewModel OnTimeUnitSelected Error='{0}'", ex.Message));
            }
        }

        private void CreateDispColumnList(Dictionary<string, string[]> columnDictionary)
        {
            try
            {
                // Each applied unit replaces the whole preview list, and items are never marked.
                this.DispColumnList.Clear();
                foreach (var column in columnDictionary)
                {
                    var name = column.Key;
                    var preview = column.Value;
                    bool isTarget = false;
                    var item = new DispColumnItem(name, false, isTarget, preview);
                    this.DispColumnList.Add(item);
                }
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateTimeUnitSelectViewModel CreateDispColumnList Error='{0}'", ex.Message));
            }
        }
    }
}
