/*
 * Drives the parameter dialog for one processing step of a custom dataset. One constructor asks
 * the builder for a new, editable setting for a plugin applied to the chosen dataset and columns;
 * the other fetches an existing step's setting and shows it read-only. OK hands the setting back
 * through CompleteEvent and Cancel hands back null, and both pass AddProcessItem along with it.
 */
using System;
using System.Collections.Generic;
using SodaCoreWrapper;

using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using System.Windows;
using System.Windows.Input;
using SodaGui.Models;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    class CustomParamSettingViewModel : SharedPropertyBase
    {
        public ICommand OkCmd { get; set; }
        public ICommand CancelCmd { get; set; }
        /// <summary>
        /// Needs a handler before OK or Cancel runs, because both invoke it with no null check;
        /// subscribers tell a cancel from an OK by the null setting.
        /// </summary>
        public event System.Action<ProcessParamSettingWrapper, CustomProcessItem> CompleteEvent;
        private ProcessParamSettingWrapper setting;
        public ProcessParamSettingWrapper Setting
        {
            get { return setting; }
            set { SetProperty(ref setting, value); }
        }
        private ProcessControlWrapper rootControl;
        public ProcessControlWrapper RootControl
        {
            get { return rootControl; }
            set { SetProperty(ref rootControl, value); }
        }
        private bool isReadOnly;
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { SetProperty(ref isReadOnly, value); }
        }
        public CustomProcessItem AddProcessItem { get; private set; }

        public CustomParamSettingViewModel(ProcessContentBuilderWrapper builder, string pluginName, int selectedDatasetID, List<string> selectedColumns, CustomProcessItem ProcessItem)
        {
            this.OkCmd = new SimpleCommand(this.OnOk);
            this.CancelCmd = new SimpleCommand(this.OnCancel);

            this.setting = builder.CreateLatestStepProcessParamSetting(CoreStringWrapper.FromString(pluginName), selectedDatasetID, CoreStringListWrapper.FromStringList(selectedColumns));
            // Edits made through the setting's controls raise PropertyChanged for Setting, so
            // bindings read it again.
            this.setting.SetChangedCallback((sender) =>
            {
                this.NotifyPropertyChanged("Setting");
            });
            this.RootControl = this.setting.GetControl(false);
            this.IsReadOnly = false;
            this.AddProcessItem = ProcessItem;
        }

        /// <summary>
        /// Read-only view of an existing step: AddProcessItem stays null, and GetControl gets true
        /// where the editable constructor passes false.
        /// </summary>
        public CustomParamSettingViewModel(ProcessContentBuilderWrapper builder,int step)
        {
            this.OkCmd = new SimpleCommand(this.OnOk);
            this.CancelCmd = new SimpleCommand(this.OnCancel);

            this.setting = builder.GetStepParamSetting(step);
            this.setting.SetChangedCallback((sender) =>
            {
                this.NotifyPropertyChanged("Setting");
            });
            this.RootControl = this.setting.GetControl(true);
            this.IsReadOnly = true;
        }


        public void OnOk(object parameter)
        {
            // settingのセットは不要
            this.CompleteEvent.Invoke(this.setting, this.AddProcessItem);
        }

        public void OnCancel(object parameter)
        {
            // The item is still passed, so the subscriber knows which pending step was abandoned.
            this.CompleteEvent.Invoke(null, this.AddProcessItem);
        }


    }
}
