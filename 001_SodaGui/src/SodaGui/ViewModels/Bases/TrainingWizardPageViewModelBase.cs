/*
 * Gives training wizard pages a phase, a slot for a close command and a close event. It also has
 * helpers that show and close a discard confirmation over the shared overlay. ShowCancelDialog
 * returns a task that completes once the dialog reports its status, and it closes the overlay
 * before setting the result.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views.Overlay;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Bases
{
    class TrainingWizardPageViewModelBase : WizardViewModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="phase"></param>
        public TrainingWizardPageViewModelBase(TrainingWizardPhase phase)
        {
            Phase = phase;
        }

        public TrainingWizardPhase Phase { get; protected set; }
        public ICommand CloseCmd { get; protected set; }

        public event Action CloseEvent;

        protected void CallCloseEvent()
        {
            CloseEvent.Invoke();
        }

        /// <summary>
        /// The task resolves true only for ModelDeleteResultStatus.Discard and false for any other
        /// status; it stays pending until the dialog raises ReturnMsgEvent.
        /// </summary>
        protected Task<bool> ShowCancelDialog()
        {
            var overlay = OverlayOnOverlayViewModel.Instance;

            var taskResult = new TaskCompletionSource<bool>();

            var dependentOverlayView = new ModelDeleteConfirmDialogView();
            ModelDeleteConfrmDlgViewModel dependentOverlayViewModel = new ModelDeleteConfrmDlgViewModel();
            dependentOverlayViewModel.ReturnMsgEvent += (status) =>
            {
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
                taskResult.SetResult((status == ModelDeleteResultStatus.Discard) ? true : false);
            };
            overlay.ShowOverlay(dependentOverlayView, dependentOverlayViewModel, VerticalAlignment.Center, HorizontalAlignment.Center);

            return taskResult.Task;

        }

        /// <summary>
        /// Closes the overlay through the same OverlayOnOverlayViewModel.Instance that
        /// ShowCancelDialog uses.
        /// </summary>
        protected void CloseCancelDialog()
        {
            var overlay = OverlayOnOverlayViewModel.Instance;
            overlay.CloseOverlay();
        }
    }
}
