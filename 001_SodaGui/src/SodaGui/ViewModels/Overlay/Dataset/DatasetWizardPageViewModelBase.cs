/*
 * Base class for the dataset wizard pages. It supplies a close command for the main overlay and a
 * discard-confirmation dialog on the upper overlay layer, which callers can await.
 */
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views.Overlay;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class DatasetWizardPageViewModelBase : WizardViewModelBase
    {
        public DatasetWizardPageViewModelBase()
        {
            CloseCmd = new SimpleCommand(OnClose);
        }

        public ICommand CloseCmd { get; protected set; }

        /// <summary>
        /// Virtual so that a page can replace the default close, which closes the whole main
        /// overlay.
        /// </summary>
        protected virtual void OnClose(object parameter)
        {
            OverlayViewModel.Instance.CloseOverlay();
        }

        /// <summary>
        /// The returned task finishes only when the dialog raises ReturnMsgEvent. It is true only
        /// for a Discard result; every other status gives false.
        /// </summary>
        protected Task<bool> ShowCancelDialog()
        {
            var parent = OverlayOnOverlayViewModel.Instance;

            var source = new TaskCompletionSource<bool>();
            var deleteConfrmDlgV = new ModelDeleteConfirmDialogView();
            var deleteConfrmDlgVM = new ModelDeleteConfrmDlgViewModel();
            deleteConfrmDlgVM.ReturnMsgEvent += status =>
            {
                // The dialog layer closes before the task completes, so code that continues after
                // the await sees the layer already gone.
                OverlayOnOverlayViewModel.Instance.CloseOverlay();

                source.SetResult(status == SodaGui.Models.ModelDeleteResultStatus.Discard);
            };

            parent.ShowOverlay(deleteConfrmDlgV, deleteConfrmDlgVM, VerticalAlignment.Center, HorizontalAlignment.Center, null);

            return source.Task;
        }

        protected void CloseCancelDialog()
        {
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }
    }
}
