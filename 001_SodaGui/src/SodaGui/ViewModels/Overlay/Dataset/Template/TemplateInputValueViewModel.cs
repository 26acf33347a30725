/*
 * Backs a wizard page where the user sets a numeric threshold within a range supplied by a
 * WzpInputValueWrapper and sees the resulting column preview. SetWrapperPage binds the wrapper.
 * LoadPage reads the range, decides whether decimals are allowed, starts the threshold at the
 * range midpoint and pushes it to the model. Two input paths then feed the same model call: the
 * value-change command rounds non-decimal values to whole numbers, while the text box path floors
 * them, and both rebuild DispColumnList from a fresh preview. OnNext commits when the input is
 * satisfied and advances in any case.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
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
    public class TemplateInputValueViewModel : TemplateWizardPageViewModelBase , ITemplatePageViewModel
    {

        public WzpInputValueWrapper InputValueWrapper { get; private set; }

        public ICommand InputValueChangeCommand { get; private set; }
        public ICommand InputTextBoxChangeCmd { get; private set; }

        public TemplateInputValueModel Model { get; private set; }

        /// <summary>
        /// Written only by LoadPage from the wrapper's range, and rounded there in decimal mode.
        /// </summary>
        private double minValue;
        public double MinValue
        {
            get { return this.minValue; }
            private set { this.SetProperty(ref minValue, value); }
        }

        private double maxValue;
        public double MaxValue
        {
            get { return this.maxValue; }
            private set { this.SetProperty(ref maxValue, value); }
        }

        private double currentThresholdValue;
        public double CurrentThresholdValue
        {
            get { return this.currentThresholdValue; }
            set 
            {
                // 仕様変更:IsDecimalValue
                double thresholdValue = this.IsDecimalValue ? Math.Round(value, 6, MidpointRounding.AwayFromZero) : value;
                this.SetProperty(ref currentThresholdValue, thresholdValue);
                // InputTextBoxValue reads this same field, so the view is told that it changed
                // too.
                this.NotifyPropertyChanged("InputTextBoxValue");
            }
        }

        public double InputTextBoxValue
        {
            get { return this.CurrentThresholdValue; }
            set
            {
                // Setting a value through the text box stores it and then immediately updates the
                // model and the preview through OnInputTextBoxChange.
                this.CurrentThresholdValue = value;
                this.OnInputTextBoxChange(null);
            }
        }

        private bool isDecimalValue;

        /// <summary>
        /// Must be set before CurrentThresholdValue is assigned, because that property's setter
        /// reads it.
        /// </summary>
        public bool IsDecimalValue
        {
            get { return this.isDecimalValue; }
            private set { this.SetProperty(ref isDecimalValue, value); }
        }

        public ObservableCollection<DispColumnItem> DispColumnList { get; private set; }

        public TemplateInputValueViewModel(DataSet dt) : base(dt)
        {
            this.InputValueChangeCommand = new SimpleCommand(this.OnInputValueChange);
            this.InputTextBoxChangeCmd = new SimpleCommand(this.OnInputTextBoxChange);
            this.Model = new TemplateInputValueModel();
            this.DispColumnList = new ObservableCollection<DispColumnItem>();
            this.IsDecimalValue = false;
        }

        public bool SetWrapperPage(WizardStepPageWrapper stepPageWrap)
        {
            bool ret = false;
            try
            {
                if (stepPageWrap is WzpInputValueWrapper)
                {
                    this.InputValueWrapper = (WzpInputValueWrapper)stepPageWrap;
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                ret = false;
                string errorMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] TemplateInputValueViewModel_SetWrapperPage ErrorMessage = '{0}'", errorMessage));
            }
            return ret;
        }

        public override void LoadPage(object obj)
        {
            try
            {
                // With no bound wrapper, this first call throws, so the catch shows the common
                // error and closes all views.
                this.Title = this.InputValueWrapper.GetStepTitle().ToString();
                this.Description = this.InputValueWrapper.GetStepDesc().ToString();

                // 数値入力の場合（通信／アイテム判定／ログ）、小数点の有無を取得ロジック
                this.IsDecimalValue = this.Model.JudgeDecimal(this.InputValueWrapper);

                // The wrapper's range may arrive in either order; Min and Max sort it, so (10, 0)
                // gives MinValue 0, MaxValue 10 and a starting value of 5.
                var valueRange = this.InputValueWrapper.GetValueRange();
                var minThreshRange = Math.Min(valueRange.Item1, valueRange.Item2);
                var maxThreshRange = Math.Max(valueRange.Item1, valueRange.Item2);
                this.MinValue = minThreshRange;
                this.MaxValue = maxThreshRange;
                this.CurrentThresholdValue = (minThreshRange + maxThreshRange) / 2;

                // 小数対応
                if (this.IsDecimalValue)
                {
                    // MinValue uses the default round-half-to-even mode, while MaxValue and the
                    // threshold round halves away from zero.
                    this.MinValue = Math.Round(this.MinValue, 6);
                    this.MaxValue = Math.Round(this.MaxValue, 6, MidpointRounding.AwayFromZero);
                    this.CurrentThresholdValue = Math.Round(this.CurrentThresholdValue, 6, MidpointRounding.AwayFromZero);
                }
                else
                {
                    // Math.Round rounds halves to even here: a range of 0 to 5 starts at 2.5,
                    // which becomes 2, while 0 to 7 gives 3.5, which becomes 4.
                    this.CurrentThresholdValue = Math.Round(this.CurrentThresholdValue);
                }

                // Assigning the property above does not reach the model, so the starting value is
                // pushed explicitly before the preview is read.
                this.Model.SetCurrentThresholdValue(this.InputValueWrapper, this.CurrentThresholdValue);

                Dictionary<string, string[]> previewColumnDictionary = DatasetWrapperUtility.GetDatasetPreviewColumnList(this.InputValueWrapper);
                this.CreateDispColumnList(previewColumnDictionary);
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg, (state, param) =>
                {
                    this.CloseAllView();
                });
                Logger.Error(string.Format("[Error] TemplateInputValueViewModel LoadPage Error='{0}'", ex.Message));
            }
            finally
            {
                base.LoadPage(obj);
            }
        }

        private void OnInputValueChange(object parameter)
        {
            try
            {
                // In integer mode, the value-change path sends a copy rounded to the nearest whole
                // number, so 2.6 sends 3, while CurrentThresholdValue itself stays unrounded.
                double currentThreashold = this.CurrentThresholdValue;
                // 仕様変更:IsDecimalValue
                if (!this.IsDecimalValue)
                {
                    currentThreashold= Math.Round(currentThreashold);
                }

                this.Model.SetCurrentThresholdValue(this.InputValueWrapper, currentThreashold);

                // The preview is fetched after the model update, so it reflects the new threshold.
                Dictionary<string, string[]> previewColumnDictionary = DatasetWrapperUtility.GetDatasetPreviewColumnList(this.InputValueWrapper);
                this.CreateDispColumnList(previewColumnDictionary);
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateInputValueViewModel OnInputValueChange Error='{0}'", ex.Message));
            }

        }

        protected override void OnNext(object parameter)
        {
            try
            {
                // base.OnNext runs whether or not the input was satisfied; only Commit depends on
                // the check.
                if (this.InputValueWrapper.IsPageInputSatisfied())
                {
                    this.InputValueWrapper.Commit();
                }
                base.OnNext(parameter);
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateInputValueViewModel OnNext Error='{0}'", ex.Message));
            }
        }

        private void CreateDispColumnList(Dictionary<string, string[]> columnDictionary)
        {
            try
            {
                // Cleared and rebuilt on every threshold change, with no item marked.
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
                Logger.Error(string.Format("[Error] TemplateInputValueViewModel CreateDispColumnList Error='{0}'", ex.Message));
            }
        }

        private void OnInputTextBoxChange(object parameter)
        {
            try
            {
                // The text box path truncates downward instead of rounding: 2.6 sends 2 and -2.4
                // sends -3, so the same number can reach the model differently from the
                // value-change path.
                double currentThreashold = this.CurrentThresholdValue;
                // 仕様変更:IsDecimalValue
                if (!this.IsDecimalValue)
                {
                    currentThreashold = Math.Floor(currentThreashold);
                }

                this.Model.SetCurrentThresholdValue(this.InputValueWrapper, currentThreashold);

                Dictionary<string, string[]> previewColumnDictionary = DatasetWrapperUtility.GetDatasetPreviewColumnList(this.InputValueWrapper);
                this.CreateDispColumnList(previewColumnDictionary);
            }
            catch (Exception ex)
            {
                var msg = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg);
                Logger.Error(string.Format("[Error] TemplateInputValueViewModel OnInputTextBoxChange Error='{0}'", ex.Message));
            }
        }

    }
}
