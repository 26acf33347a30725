/*
 * Introduction screen. It picks the support form URL and link texts from the build type:
 * non-public builds use the internal form, overridden for the SFG distribution, which also enables
 * the PRIRATIX content. Public builds use the trial form when there is no license info or a Trial
 * license, and the standard form otherwise. The start button asks whether to open the tutorial,
 * closes the overlay and reports the answer through OnIntroductionClosed. Other commands open the
 * form URL or a PDF from the introduction folder.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
	public class IntroductionViewModel : SharedPropertyBase
	{
		#region Constructor and destructor.

		public IntroductionViewModel()
		{
			this.StartPreOneCommand = new SimpleCommand(this.OnClose);
			this.ReferForms = new SimpleCommand(this.OnReferForms);
			this.PdfClickCommand = new SimpleCommand(this.OnPdfClicked);
			ShowPRIRATIXContents = false;

			if (!App.IsPublicBuild) {
				FormUrl = Resources.IDS_Introduction_Internal_Support_Form_Url;
				FormUrlDisplayText = Resources.IDS_Introduction_Support_Form;
				FormLinkLeft = Resources.IDS_Introduction_Internal_Support_Form_Left;
				FormLinkRight = Resources.IDS_Introduction_Internal_Support_Form_Right;

				// SFG replaces the URL, display text and right-hand text but keeps the internal
				// left-hand text.
				if (Constants.DistTypeConstants.Constants.AppDistType == Constants.DistType.SFG) {
					ShowPRIRATIXContents = true;
					FormUrl = Resources.IDS_Introduction_SFG_Support_Form_Url;
					FormUrlDisplayText = Resources.IDS_Introduction_SFG_Support_Form_Display_Url;
					FormLinkRight = Resources.IDS_Introduction_Internal_SFG_Support_Form_Right;
				}
			}
			else {
				var licenseInfo = SettingManager.UsedFeatureInfo;
				// Missing license info is treated the same as a Trial license.
				if (licenseInfo == null || licenseInfo.LicType == SodaCoreWrapper.LicenseType.Trial) {
					FormUrl = Resources.IDS_Introduction_Trial_Support_Form_Url;
					FormUrlDisplayText = Resources.IDS_Introduction_Support_Form;
					FormLinkLeft = Resources.IDS_Introduction_Trial_Support_Form_Left;
					FormLinkRight = Resources.IDS_Introduction_Trial_Support_Form_Right;
				}
				else {
					FormUrl = Resources.IDS_Introduction_Support_Form_Url;
					FormUrlDisplayText = Resources.IDS_Introduction_Support_Form;
					FormLinkLeft = Resources.IDS_Introduction_Support_Form_Left;
					FormLinkRight = Resources.IDS_Introduction_Support_Form_Right;
				}
			}
		}

		#endregion

		#region Bindig Properties.

		public bool IsIntroductionDisabled {
			get {
				return this.isIntroductionDisabled;
			}
			set {
				this.SetProperty(ref this.isIntroductionDisabled, value);
				// The checkbox meaning is inverted when persisted: checked (disabled) stores
				// IsShowIntroduction = false.
				SettingManager.IsShowIntroduction = !value;
				LogSendManager.TrackEvent(!value ? "DisableIntroductionCheckOn" : "DisableIntroductionCheckOff");
			}
		}

		public string FormUrl { get; set; }

		public string FormUrlDisplayText { get; set; }

		public string FormLinkLeft { get; set; }

		public string FormLinkRight { get; set; }

		public ICommand StartPreOneCommand { get; set; }

		public ICommand PdfClickCommand { get; set; }

		public ICommand ReferForms { get; set; }

		/// <summary>
		/// PRIRATIX の場合にSFG向けの表示をする
		/// </summary>
		public bool ShowPRIRATIXContents { get; set; }

		private bool isIntroductionDisabled;

		#endregion

		#region Public Events

		/// <summary>
		/// Plain public delegate field; it receives true only when the user confirmed opening the
		/// tutorial.
		/// </summary>
		public Action<bool> OnIntroductionClosed;

		#endregion

		#region PrivateMethods

		/// <summary>
		/// チュートリアルの開始ボタンをクリック時の処理
		/// </summary>
		private async void OnClose(object param)
		{
			// チュートリアルを開くか確認する
			var state = await MsgBoxPresenter.ShowMessageBoxAsync("OpenTutorialConfirmDialog", null, Resources.IDS_Tutorial_OpenConfirmation_Desc,
																 MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black,
																 Resources.IDS_Tutorial_OpenConfirmation_Ok, Resources.IDS_Tutorial_OpenConfirmation_Cancel,
																 false, true, true, false, null, "", "", "", "", false, false);
			// The overlay closes after the confirmation returns, whatever the answer.
			OverlayViewModel.Instance.CloseOverlay();
			LogSendManager.TrackEvent("CloseIntroduction");

			// Cancel or any other non-OK result becomes false.
			var isOpenTutorial = state == MsgResultState.OK ? true : false;
			OnIntroductionClosed?.Invoke(isOpenTutorial);
		}

		/// <summary>
		/// 協力者サポートフォームを参照するボタンクリック時の処理
		/// </summary>
		private void OnReferForms(object param)
		{
			LogSendManager.TrackEvent("ReferSupportForms");
			Process.Start(FormUrl);
		}

		/// <summary>
		/// 参考資料をクリックした時の処理
		/// </summary>
		private void OnPdfClicked(object param)
		{
			// The command parameter is the PDF file name; a non-string or empty parameter does
			// nothing.
			var filename = param as string;
			if (string.IsNullOrEmpty(filename)) {
				return;
			}

			LogSendManager.TrackEvent("ReferPdf : " + filename);
			// Path is application directory, then the introduction PDF folder from resources, then
			// the file name.
			var pdfpath = Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_Introduction_PDF_Dir, filename);
			try {
				Process.Start(pdfpath);
			}
			catch (Exception ex) {
				var errorMgs = Resources.IDS_CommonError;
				// The error box's callback closes the overlay when the box is dismissed.
				MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, errorMgs, (state, dummy) =>
				{
					OverlayViewModel.Instance.CloseOverlay();
				});
				Logger.Error($"[Error] OnColyPdf Error='{ex.Message}'");
			}
		}
		#endregion
	}
}
