/*
 * Builds the model summary screen for the selected training. It hosts two child views, accuracy
 * and influence, each with its own view model. The child view models are kept in step with
 * SelectedTrainingItem by re-sending the training on every PropertyChanged. The screen also
 * exports a PNG capture of a named element of its own view. It can send the user back to the
 * compare tab once PrepareChangeCompareTab has recorded which training to return with. The child
 * views' requests reach the hosting view through the public Action fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views;
using SodaGui.Views.Overlay;
using static SodaGui.Models.SettingManager;

namespace SodaGui.ViewModels {
	public class ModelSummaryViewModel : ViewModelBase {
		/// <summary>
		/// File extension appended to the exported capture's file name.
		/// </summary>
		private const string Extension = "png";

		/// <summary>
		/// Held weakly so this view model does not keep its view alive. SaveScreenImage returns
		/// null once the view has been collected.
		/// </summary>
		private WeakReference<FrameworkElement> selfView;
		// ---- View delegate
		public Action ShowDetailEvent;
		public Action ShowPrecisionEvent;
		public Action ShowHintEvent;

		public event Action<object, int, int> SelectModelChangeEvent;

		/// <summary>
		/// Every entry receives the current training through SetTraining each time UpdateProperties
		/// runs.
		/// </summary>
		List<ITrainingViewModel> trainingViewModes = new List<ITrainingViewModel>();

		#region conctractor
		public ModelSummaryViewModel(Frame frame, SelectedTrainingItem selectedTr, WeakReference<FrameworkElement> view) : base(frame) {
			selfView = view;
			SelectedTrItem = selectedTr;
			SelectedTrItem.PropertyChanged += SelectedTrItem_PropertyChanged;

			ScreenImageCmd = new SimpleCommand(OnGetScreenImageClickCmd);
			ReturnComapreTabCmd = new SimpleCommand(OnReturnComapreTab, CanReturnCompareTab);

			IsReturnCompareTabButtonVisible = false;

			// Accuracy Create.
			ModelAccuracySummaryView accuracyView = new ModelAccuracySummaryView();
			var accuracyVm = new ModelAccuracySummaryViewModel(RootFrame);
			accuracyView.DataContext = accuracyVm;
			// The lambdas read the event fields at call time, so the view may assign
			// ShowPrecisionEvent and ShowHintEvent after construction. Each field must be non-null
			// by the time the child calls it, because the lambdas invoke it directly.
			accuracyVm.ShowPrecision = () => ShowPrecisionEvent();
			accuracyVm.ShowHint = () => ShowHintEvent();
			AccuracySummaryView = accuracyView;
			trainingViewModes.Add(accuracyVm);

			// Influence Create.
			ModelInfluenceSummaryView influenceView = new ModelInfluenceSummaryView();
			var influenceVm = new ModelInfluenceSummaryViewModel(RootFrame);
			influenceView.DataContext = influenceVm;
			// Same late binding as above, for the influence child's detail request.
			influenceVm.ShowDetailEvent = () => ShowDetailEvent();
			InfluenceSummaryView = influenceView;
			trainingViewModes.Add(influenceVm);

			// Initial sync, so both children start with the training that is already selected.
			UpdateProperties();
		}
		#endregion

		#region Properties
		public SelectedTrainingItem SelectedTrItem { get; private set; }
		public ICommand ScreenImageCmd { get; private set; }
		public ICommand ReturnComapreTabCmd { get; private set; }
		public FrameworkElement AccuracySummaryView { get; private set; }
		public FrameworkElement InfluenceSummaryView { get; private set; }


		public Training CompareOrgTraining { get; set; }
		#endregion

		#region bindinig properties
		private bool isReturnCompareTabButtonVisible;
		public bool IsReturnCompareTabButtonVisible {
			get { return isReturnCompareTabButtonVisible; }
			set { SetProperty(ref isReturnCompareTabButtonVisible, value); }
		}
		#endregion



		#region privates

		/// <summary>
		/// Hides the influence view when the training has no AnalysisResult. When the training is
		/// null, the visibility keeps its last value, but the children still receive the null
		/// training.
		/// </summary>
		private void UpdateProperties() {
			var training = SelectedTrItem.SelectedTraining;

			if (training != null) {
				// 影響度ビューの表示/非表示を設定
				if (training.Core.AnalysisResult == null) {
					InfluenceSummaryView.Visibility = Visibility.Collapsed;
				} else {
					InfluenceSummaryView.Visibility = Visibility.Visible;
				}
			}

			foreach (ITrainingViewModel tvm in trainingViewModes) {
				tvm.SetTraining(training);
			}
		}

		/// <summary>
		/// Any property change on the selected item triggers a full resync, whatever its name.
		/// </summary>
		private void SelectedTrItem_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			UpdateProperties();
		}

		#region get screen image

		/// <summary>
		/// While select-and-delete mode is on, a click only turns that mode off and captures
		/// nothing.
		/// </summary>
		private void OnGetScreenImageClickCmd(object param) {
			if (observableSettingManager.IsSelectAndDelete) {
				observableSettingManager.IsSelectAndDelete = false;
				return;
			}

			LogSendManager.TrackEvent("SummaryCapture");

			// After a confirmation box, GetScreenImage receives the user's choice and captures
			// only on OK.
			MsgBoxPresenter.ShowMessageBox("IDS_OutPut_Confirm_Msg", null, Properties.Resources.IDS_OutPut_Confirm_Msg,
					GetScreenImage, MsgButtonStyle.OKCancel);
		}

		private void GetScreenImage(MsgResultState state, object param) {
			if (state == MsgResultState.OK) {
				OutPutScreenImage();
			}
		}


		/// <summary>
		/// The flow is save dialog, processing overlay, capture of the "screenshotTarget" element,
		/// directory creation, PNG write, then opening the folder. Any failure is logged and
		/// reported in a message box.
		/// </summary>
		private void OutPutScreenImage() {
			var tr = SelectedTrItem.SelectedTraining;

			var overlayVm = OverlayViewModel.Instance;

			try {
				Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
				// The default name comes from resource format strings. Projects flagged
				// IsNoParentModelProject use only the training name, and others use both the
				// project name and the training name.
				string fileName = tr.Project.IsNoParentModelProject
									? string.Format(Properties.Resources.IDS_OutPut_ModelSummary_NoProject, tr.Name)
									: string.Format(Properties.Resources.IDS_OutPut_ModelSummary, tr.Project.Name, tr.Name);
				sfd.FileName = fileName;

				// Cancelling the dialog skips everything, but the finally block still calls
				// CloseOverlay.
				if (sfd.ShowDialog().Value) {
					// now processing overlay
					WaitSpinnerView waitSpinnerView = new WaitSpinnerView();
					waitSpinnerView.Name += "_CaptureProcessing";

					WaitSpinnerViewModel waitSpinnerViewModel = new WaitSpinnerViewModel();
					waitSpinnerViewModel.Title = Properties.Resources.IDS_Processing_Msg;
					overlayVm.ShowOverlay(waitSpinnerView, waitSpinnerViewModel);

					// capture
					RenderTargetBitmap bitmap = SaveScreenImage("screenshotTarget");

					// directory create.
					Directory.CreateDirectory(sfd.FileName);

					// The path chosen in the dialog becomes a directory, and the image is written
					// inside it under a name derived from that path plus ".png".
					string f = string.Format("{0}.{1}", FileUtility.GetFileName(sfd.FileName), Extension);
					string filename = Path.Combine(sfd.FileName, f);
					// FileMode.Create overwrites an existing file of the same name.
					using (FileStream stream = new FileStream(filename, FileMode.Create)) {
						// create encoder.
						PngBitmapEncoder encoder = new PngBitmapEncoder();
						// If the capture returned null, BitmapFrame.Create throws and the catch
						// block shows the output error.
						encoder.Frames.Add(BitmapFrame.Create(bitmap));

						// save image
						encoder.Save(stream);
					}

					// sucess view open folder.
					FileUtility.OpenFileDirectory(filename);
				}
			} catch (Exception ex) {
				string s = ex.Message ?? "";
				Logger.Error(string.Format("[Error]OutPutScreenImage  Error='{0}'", s));

				// error
				MsgBoxPresenter.ShowMessageBox("IDS_Output_Error", null, Properties.Resources.IDS_Output_Error);
			} finally {
				// Runs on every path, so the spinner never stays up after a failure.
				overlayVm.CloseOverlay();
			}
		}

		/// <summary>
		/// Looks up findName in the view's name scope. Returns null if the view is gone or has no
		/// element of that name.
		/// </summary>
		private RenderTargetBitmap SaveScreenImage(string findName) {
			FrameworkElement baseElement;
			if (!selfView.TryGetTarget(out baseElement)) {
				return null;
			}

			// common
			FrameworkElement target = baseElement.FindName(findName) as FrameworkElement;
			if (target == null) {
				return null;
			}

			return ScreenCaptureUtility.CaptureElement(target);
		}
		#endregion

		#region tab change on comepre tab

		/// <summary>
		/// With no subscriber, nothing happens. CompareOrgTraining is null unless
		/// PrepareChangeCompareTab ran first.
		/// </summary>
		private void OnReturnComapreTab(object parameter) {
			LogSendManager.TrackEvent("ReturnCompareTabFromSummaryTab");

			// SelectModelChangeEvent(selectedTr, tabindex(compare), tabInfoIndex(0))
			SelectModelChangeEvent?.Invoke(CompareOrgTraining, (int)PageTabEnum.Compare, 0);
		}

		/// <summary>
		/// Keeps the return button disabled while select-and-delete mode is on.
		/// </summary>
		private bool CanReturnCompareTab(object parameter) {
			return (!observableSettingManager.IsSelectAndDelete);
		}


		#endregion





		/// <summary>
		/// Call this before the user can return, so that the command sends back this training. It
		/// also shows the return button.
		/// </summary>
		public void PrepareChangeCompareTab(Training orgTraining) {
			CompareOrgTraining = orgTraining;
			IsReturnCompareTabButtonVisible = true;
		}

		#endregion
	}
}
