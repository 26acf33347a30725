/*
 * Handles the step where the user picks extra files to build an evaluation dataset from a
 * training's base dataset. Load picks a template or a custom file-select view according to the
 * dataset's build mode, and connects that sub view model's next and return events to OnNext and
 * OnClose. Load must therefore run before Content is shown. OnNext shows a cancellable spinner
 * overlay, runs the dataset processing on a worker thread while polling it every second, and
 * reports the output path through FileCreateCompleteEvent. Token shares the running operation with
 * OnCreateCancel, which cancels it after the user confirms.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Overlay;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using SodaGui.ViewModels.Overlay.Dataset.Template;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.Dataset.Custom;
using SodaGui.Views.Overlay.Dataset.Template;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels
{
	public class DatasetEvaluationFileSelectViewModel : SharedPropertyBase
	{
		/// <summary>
		/// Receives the output path and true once processing completes without an exception.
		/// </summary>
		public Action<string, bool> FileCreateCompleteEvent;

		private bool isTemplateModeCreate;

		public Training Training
		{
			get;
			private set;
		}

		public DataSet Dataset
		{
			get;
			private set;
		}

		public ICommand CloseCmd
		{
			get;
			private set;
		}

		public ICommand NextCmd
		{
			get;
			private set;
		}

		public FrameworkElement Content
		{
			get;
			private set;
		}

		public OperationTokenSource Token
		{
			get;
			private set;
		}

		public bool IsTemplateModeCreate
		{
			get
			{
				return isTemplateModeCreate;
			}
			private set
			{
				SetProperty(ref isTemplateModeCreate, value, "IsTemplateModeCreate");
			}
		}

		public DatasetEvaluationFileSelectViewModel(Models.Training tm)
		{
			NextCmd = new SimpleCommand(OnNext);
			CloseCmd = new SimpleCommand(OnClose);
			Dataset = tm.BaseDataset;
			Training = tm;
		}

		public void Load()
		{
			// Any build mode other than TemplateWizard falls through to the custom view.
			IsTemplateModeCreate = Dataset.ProcessContentWrap.GetBuildMode() == ProcessContentBuildModeIDs.TemplateWizard;
			if (IsTemplateModeCreate)
			{
				TemplateAnotherFileSelectView view = new TemplateAnotherFileSelectView();
				TemplateAnotherFileSelectViewModel vm = new TemplateAnotherFileSelectViewModel(Training, Dataset, DatasetAnothorFileSelectType.Evaluation);
				vm.Load();
				vm.nextEvent += OnNext;
				vm.returnEvent += OnClose;
				view.DataContext = vm;
				Content = view;
			}
			else
			{
				CustomAnotherFileSelectView view = new CustomAnotherFileSelectView();
				CustomAnotherFileSelectViewModel vm = new CustomAnotherFileSelectViewModel(Training, Dataset, DatasetAnothorFileSelectType.Evaluation);
				view.DataContext = vm;
				vm.Load();
				vm.nextEvent += OnNext;
				vm.returnEvent += OnClose;
				Content = view;
			}
		}

		private void OnClose(object parameter)
		{
			OverlayOnOverlayViewModel.Instance.CloseOverlay();
		}

		private async void OnNext(object parameter)
		{
			// The sub view models pass the chosen file paths as a string array. Any other
			// parameter does nothing: no spinner and no message.
			if (parameter is string[] paths)
			{
				// The output path is the training folder plus a fixed resource name, so every run
				// for the same training writes to the same path.
				string outputPath = System.IO.Path.Combine(Training.TrainingPath, Resources.IDS_Dataset_EvalOutputName);
				WaitSpinnerView spinnerView = new WaitSpinnerView();
				spinnerView.Name += "Evaluation_DatasetCreate";
				WaitSpinnerViewModel vm = new WaitSpinnerViewModel();
				vm.cancelEvent += OnCreateCancel;
				vm.IsCancelButtonVisible = true;
				vm.Title = Resources.IDS_Processing_Msg;
				OverlayOnThirdOverlayViewModel.Instance.ShowOverlay(spinnerView, vm, VerticalAlignment.Center);
				// Token refers to this source only for the current run. The using block disposes
				// it on every exit path, including both catch blocks.
				using (OperationTokenSource tokenSrc = new OperationTokenSource())
				{
					try
					{
						Token = tokenSrc;
						bool isSucceeded = await Task.Run(delegate
						{
							bool result = true;
							PathStringListWrapper input = PathStringListWrapper.FromStringList(paths.ToList());
							PathStringWrapper output = PathStringWrapper.FromString(outputPath);
							AsyncApiTaskWrapper pwrap = Dataset.ProcessContentWrap.ProcessAsync(input, output, 2u);
							// Registering the proxy on Token lets a confirmed cancel from
							// OnCreateCancel reach this running task. The proxy is cleared again
							// once polling stops.
							Token.SetAsyncTaskProxy(pwrap);
							// This loop waits in 1000 ms slices until WaitFor reports anything
							// other than WaitTimeOut. The loop body is empty.
							do
							{
							}
							while (pwrap.WaitFor(1000u) == IAsyncTaskProxy.WaitResult.WaitTimeOut);
							Token.SetAsyncTaskProxy(null);
							// An exception thrown from Join or from the processing inside Task.Run
							// is rethrown at the await and handled by the catch blocks below.
							pwrap.Join();
							return result;
						});
						OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
						if (isSucceeded)
						{
							FileCreateCompleteEvent?.Invoke(outputPath, true);
						}
						else
						{
							MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetAnothorFile_ErrorMsg", null, Resources.IDS_DatasetAnothorFile_ErrorMsg);
						}
						return;
					}
					catch (OperationCanceledException)
					{
						// On cancellation, the spinner overlay closes only when the user dismisses
						// the message. On other errors, it closes right after the message is
						// shown.
						MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetCreate_CancelMsg", null, Resources.IDS_DatasetCreate_CancelMsg, delegate
						{
							OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
						});
						return;
					}
					catch (Exception)
					{
						MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetAnothorFile_ErrorMsg", null, Resources.IDS_DatasetAnothorFile_ErrorMsg);
						OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
					}
				}
			}
		}

		private void OnCreateCancel(object param)
		{
			// Cancellation happens only when the user presses OK and a run has set Token.
			MsgResultDelegate result = delegate(MsgResultState state, object parameter)
			{
				if (state == MsgResultState.OK && (Token != null))
				{
					Token.Cancel();
				}
			};
			MsgBoxPresenter.ShowOverlayMessageBox("IDS_Dataset_CancelCreateDatasetMsg", null, Resources.IDS_Dataset_CancelCreateDatasetMsg, result, MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true, false, null, "", "", "", "", false, false);
		}
	}
}
