/*
 * Two-page help popup about model updates, shown on the overlay-on-overlay layer, where IsNext
 * switches between the first and second page. Continue closes only that top layer, while Cancel
 * closes it and the overlay underneath. Help tries to open the model-update PDF manual and shows
 * an error box if that fails. Every action sends a tracking event.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System.IO;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
	public class ModelUpdateHelpPopupViewModel : SharedPropertyBase
	{
		#region Constructor and destructor.

		public ModelUpdateHelpPopupViewModel()
		{
			this.ContinueModelUpdateCmd = new SimpleCommand(this.OnContinueModelUpdate);
			this.HelpModelUpdateCmd = new SimpleCommand(this.OnHelpModelUpdate);
			this.CancelCmd = new SimpleCommand(this.OnCancel);
			this.NextPopupCmd = new SimpleCommand(this.OnNextPopup);
			this.ReturnPopupCmd = new SimpleCommand(this.OnReturnPopup);
		}

		#endregion
		#region Bindig Properties.
		public ICommand ContinueModelUpdateCmd { get; private set; }
		public ICommand HelpModelUpdateCmd { get; private set; }
		public ICommand CancelCmd { get; private set; }
		public ICommand NextPopupCmd { get; private set; }
		public ICommand ReturnPopupCmd { get; private set; }
		public bool IsNext
		{
			get {
				return this.isNext;
			}
			private set {
				this.SetProperty(ref this.isNext, value);
			}
		}
		#endregion

		#region private members
		private bool isNext;
		#endregion

		#region private method


		private void OnReturnPopup(object parameter)
		{
			LogSendManager.TrackEvent("ReturnPopupView");

			// False shows the first page again.
			this.IsNext = false;
		}

		private void OnNextPopup(object parameter)
		{
			LogSendManager.TrackEvent("NextPopupView");

			this.IsNext = true;
		}

		private void OnCancel(object parameter)
		{
			LogSendManager.TrackEvent("CancelModelUpdate");

			// Top layer closes first, then the underlying overlay, ending the whole model-update
			// flow.
			OverlayOnOverlayViewModel.Instance.CloseOverlay();
			OverlayViewModel.Instance.CloseOverlay();
		}

		private void OnHelpModelUpdate(object parameter)
		{
			LogSendManager.TrackEvent("OnHelpModelUpdate");

			// The manual path is the tutorial document path joined with the file name from
			// resources.
			string pdfPath = Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_ModelUpdate_ManualPath);
			try {
				System.Diagnostics.Process.Start(pdfPath);
			}
			catch {
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed);
				return;
			}
		}

		private void OnContinueModelUpdate(object parameter)
		{
			LogSendManager.TrackEvent("CloseModelUpdatePopup");

			// Only the help popup closes; the underlying overlay stays, so the model update can go
			// on.
			OverlayOnOverlayViewModel.Instance.CloseOverlay();
		}

		#endregion
	}
}
