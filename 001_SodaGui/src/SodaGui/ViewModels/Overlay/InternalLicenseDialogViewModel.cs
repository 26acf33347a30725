
/*
 * License registration dialog. Postpone marks the model POSTPONE_INPUT. Register tries to
 * authenticate the mail and key and saves the model only on success. Both paths close the overlay
 * and raise OverlayClosed with the same model, and Register is enabled only while both inputs are
 * non-empty.
 */
using SodaGui.Models;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Bases;
using SodaGui.Utility;

namespace SodaGui.ViewModels.Overlay
{
	public class InternalLicenseDialogViewModel : SharedPropertyBase
	{
		public event CloseDelegate OverlayClosed;

		public SimpleCommand RegisterCommand { get; private set; }
		public SimpleCommand PostponeCommand { get; private set; }
		public string MailTextContent { get; set; } = string.Empty;
		public string LicKeyContent { get; set; } = string.Empty;

		private InternalLicenseAuthInfoModel interlicModel;

		public delegate void CloseDelegate(InternalLicenseAuthInfoModel licModel);

		public InternalLicenseDialogViewModel(InternalLicenseAuthInfoModel licModel)
		{
			interlicModel = licModel;
			PostponeCommand = new SimpleCommand((p) =>
			{
				licModel.AuthState = AuthStateIDs.POSTPONE_INPUT;
				OverlayViewModel.Instance.CloseOverlay();
				// OverlayClosed is invoked without a null check, so a handler must be attached
				// before either command runs.
				OverlayClosed.Invoke(interlicModel);
				LogSendManager.TrackEvent("InternalLicenseRegistrationCanceled");
			});

			RegisterCommand = new SimpleCommand((p) =>
			{
				LogSendManager.TrackEvent("InternalLicenseRegistered");

				// On failed authentication nothing is saved, but the dialog still closes and
				// raises OverlayClosed.
				if (licModel.AuthenticateLicKey(MailTextContent, LicKeyContent)) {
					licModel.SaveToSetting();
					LogSendManager.TrackEvent("RegisterInternalLicenseSucceeded");
				}
				OverlayViewModel.Instance.CloseOverlay();
				OverlayClosed.Invoke(interlicModel);

			}, (p) => isMailAndLickKeyFillfulled());
		}

		/// <summary>
		/// Whitespace-only text counts as filled; only null or empty disables Register.
		/// </summary>
		private bool isMailAndLickKeyFillfulled()
		{
			return ! (string.IsNullOrEmpty(MailTextContent) || string.IsNullOrEmpty(LicKeyContent));
		}
	}
}
