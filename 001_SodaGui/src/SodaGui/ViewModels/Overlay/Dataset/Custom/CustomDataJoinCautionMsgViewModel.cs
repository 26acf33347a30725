/*
 * Backs a caution dialog with two commands: confirming raises PushDataJoinEvent with the fixed
 * join kind "horizontal_join" for whatever handler is attached, and cancelling closes the overlay
 * through the shared overlay view model instance.
 */
using System;
using System.Windows.Input;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    public class CustomDataJoinCautionMsgViewModel
    {
        public ICommand PushDataJoinCmd { get; private set; }
        public ICommand CancelCmd { get; private set; }

        public Action<string> PushDataJoinEvent;
        public CustomDataJoinCautionMsgViewModel()
        {
            this.PushDataJoinCmd = new SimpleCommand(this.OnPushDataJoin);
            this.CancelCmd = new SimpleCommand(this.OnCancel);
        }

        private void OnCancel(object parameter)
        {
            OverlayOnOverlayViewModel.Instance.CloseOverlay();

        }

        private void OnPushDataJoin(object parameter)
        {
            // Does nothing when no handler is attached.
            PushDataJoinEvent?.Invoke("horizontal_join");
        }
    }
}
