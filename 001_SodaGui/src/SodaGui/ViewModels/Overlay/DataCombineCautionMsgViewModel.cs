/*
 * View model for the data-combine caution dialog on the OverlayOnOverlayViewModel layer. Two flags
 * mirror a choice between automatic selection and adding all items, and automatic is the starting
 * choice. Next reports the choice to OnNextEvent subscribers and then closes the layer; Close only
 * closes it.
 */
using System;
using System.Windows.Input;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Models;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// DataCombineCautionMsgを表示するViewModelクラス
    /// </summary>
    public class DataCombineCautionMsgViewModel : SharedPropertyBase
    {
        public event EventHandler OnNextEvent;

        private bool isAutoModeChecked = false;
        public bool IsAutoModeChecked
        {
            get { return isAutoModeChecked; }
            set { SetProperty(ref isAutoModeChecked, value); }
        }

        private bool isAddAllItem = false;
        public bool IsAddAllItem
        {
            get { return isAddAllItem; }
            set { SetProperty(ref isAddAllItem, value); }
        }

        public ICommand CloseCmd { get; private set; }
        public ICommand NextCmd { get; private set; }
        public ICommand SelectChangedCmd { get; private set; }

        public DataCombineCautionMsgViewModel()
        {
            IsAutoModeChecked = true;
            IsAddAllItem = false;

            this.CloseCmd = new SimpleCommand(OnClose);
            this.NextCmd = new SimpleCommand(OnNext);
            this.SelectChangedCmd = new SimpleCommand(OnSelectChange);
        }

        private void OnSelectChange(object parameter)
        {
            // The parameter must be a SelectExecFeatureSelectType, or the cast throws. Other enum
            // values change nothing. Each case sets one flag true and the other false, so exactly
            // one stays selected.
            switch ((SelectExecFeatureSelectType)parameter)
            {
                case SelectExecFeatureSelectType.AutoSelect:
                    IsAutoModeChecked = true;
                    IsAddAllItem = false;
                    break;
                case SelectExecFeatureSelectType.AllItemAdd:
                    IsAddAllItem = true;
                    IsAutoModeChecked = false;
                    break;
            }
        }

        private void OnNext(object parameter)
        {
            // IsAutoModeChecked is passed as the event's sender. A handler gets true for automatic
            // mode and false for add-all by casting sender. Subscribers run before the layer
            // closes.
            OnNextEvent?.Invoke(this.IsAutoModeChecked, EventArgs.Empty);

            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }
        private void OnClose(object parameter)
        {
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }
    }
}
