/*
 * Drives the prediction-data step of the prediction wizard. Load picks a template or custom
 * file-selection view from the dataset's build mode, hosts it as Content, and routes that child
 * view model's next and return events to OnNext and OnClose. OnNext turns the chosen file paths
 * into one CSV in the core work folder. It runs the dataset's ProcessContentWrap on a worker
 * thread behind a cancellable wait spinner, then raises FileCreateCompleteEvent with the output
 * path and the first input's file name. The Token property connects the spinner's cancel button,
 * through OnCreateCancel, to the running core task.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SodaCoreWrapper;
using SodaGui.ViewModels;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views.Overlay;
using SodaGui.Utility;
using SodaGui.Models;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using SodaGui.Views.Overlay.Dataset.Custom;
using SodaGui.ViewModels.Overlay.Dataset.Template;
using SodaGui.Views.Overlay.Dataset.Template;
using SodaGui.Properties;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// データセットファイル選択のViewModel
    /// </summary>
    public class PredictionDatasetFileSelectViewModel : PredictionWizardPageViewModelBase
    {
        /// <summary>
        /// Raised after a successful conversion with the output CSV path first and the file name of
        /// the first selected input second. It is a public delegate field, so subscribers assign or
        /// combine it directly, and a null value simply skips the notification.
        /// </summary>
        public Action<string, string> FileCreateCompleteEvent;
        
        public PredictionDatasetFileSelectViewModel(Training tm) : base(PredictionWizardPhase.Input)
        {
            NextCmd = new SimpleCommand(OnNext);

            CloseCmd = new SimpleCommand(OnClose);

            // Dataset is the training's BaseDataset, so the build mode checked in Load and the
            // processor used in OnNext both belong to that dataset.
            Dataset = tm.BaseDataset;
            Training = tm;
        }

        #region Properties

        public FrameworkElement Content { get; private set; }

        public DataSet Dataset { get; private set; }

        public ICommand NextCmd { get; private set; }

        public Training Training { get; private set; }

        private bool isTemplateModeCreate;
        /// <summary>
        /// Set only by Load; SetProperty lets bindings see which of the two file-selection views
        /// was chosen.
        /// </summary>
        public bool IsTemplateModeCreate
        {
            get { return this.isTemplateModeCreate; }
            private set
            {
                this.SetProperty(ref isTemplateModeCreate, value);
            }
        }

        /// <summary>
        /// Holds the cancellation source of the conversion in progress. OnNext assigns it and
        /// OnCreateCancel reads it, which is how the spinner's cancel button reaches the core task.
        /// </summary>
        public OperationTokenSource Token { get; private set; }

        #endregion

        #region Method

        /// <summary>
        /// 初期化
        /// </summary>
        public void Load()
        {
            // Content stays null until this runs, so Load must be called before the page is shown.
            // Only the TemplateWizard build mode gets the template selector; every other mode
            // falls to the custom selector.
            IsTemplateModeCreate = Dataset.ProcessContentWrap.GetBuildMode() == ProcessContentBuildModeIDs.TemplateWizard;

            if (IsTemplateModeCreate)
            {
                TemplateAnotherFileSelectView view = new TemplateAnotherFileSelectView();
                TemplateAnotherFileSelectViewModel vm = new TemplateAnotherFileSelectViewModel(Training, Dataset,
                                                                                DatasetAnothorFileSelectType.Prediction);
                // The child view model is loaded before its events are wired, so anything it
                // raises during its own Load does not reach this class.
                vm.Load();

                // The child's next event hands its selected paths to OnNext, which expects a
                // string array, and its return event closes the whole overlay.
                vm.nextEvent += OnNext;
                vm.returnEvent += OnClose;

                view.DataContext = vm;
                Content = view;
            }
            else
            {
                CustomAnotherFileSelectView view = new CustomAnotherFileSelectView();
                CustomAnotherFileSelectViewModel vm = new CustomAnotherFileSelectViewModel(Training, Dataset,  
                                                                                DatasetAnothorFileSelectType.Prediction);
                vm.Load();

                vm.nextEvent += OnNext;
                vm.returnEvent += OnClose;

                view.DataContext = vm;
                Content = view;
            }
        }

        /// <summary>
        /// Closeボタンのアクション
        /// </summary>
        /// <param name="parameter"></param>
        private void OnClose(object parameter)
        {
            // Closes the outer overlay that hosts the wizard page; the spinner and message boxes
            // of OnNext live on the separate OverlayOnOverlayViewModel layer.
            var inst = OverlayViewModel.Instance;
            inst.CloseOverlay();
        }

        /// <summary>
        /// Nextボタンのアクション
        /// </summary>
        /// <param name="parameter"></param>
        private async void OnNext(object parameter)
        {
            // Anything other than a string array, including null, is ignored without any feedback.
            var fileNameArrary = parameter as string[];
            if (fileNameArrary == null)
            {
                return;
            }

            var pathList = fileNameArrary.ToList();

            // Only the first path names the result; with an empty array FirstOrDefault passes null
            // to GetFileName.
            string pathName = FileUtility.GetFileName(pathList.FirstOrDefault());
            // Output goes to one fixed file name in the core work folder, so every run writes to
            // the same path.
            string outputPath = Path.Combine(FileUtility.GetCoreWorkPath(), "DatasetPredictionOutput.csv");

            var inst = OverlayOnOverlayViewModel.Instance;

            // The spinner is shown on the overlay-on-overlay layer so it sits above the
            // file-selection page; its cancel button routes to OnCreateCancel, which only asks for
            // confirmation.
            var vm = new WaitSpinnerView();
            vm.Name += "Prediction_DatasetCreate";

            var view = new WaitSpinnerViewModel();
            view.cancelEvent += this.OnCreateCancel;
            view.IsCancelButtonVisible = true;
            view.Title = Resources.IDS_Processing_Msg;
            inst.ShowOverlay(vm, view, VerticalAlignment.Center, HorizontalAlignment.Center);

            using (var tokenSrc = new OperationTokenSource())
            {
                try
                {
                    // Publishing the source before the worker starts lets OnCreateCancel cancel
                    // it; the using block disposes it when this method leaves, whether by success,
                    // cancellation or error.
                    this.Token = tokenSrc;
                    bool ret = await Task.Run(() =>
                    {
                        bool retOuter = true;

                        var pathStringListWrapper = PathStringListWrapper.FromStringList(pathList);
                        var outputPathWrapper = PathStringWrapper.FromString(outputPath);
                        var asyncApiTaskWrapper = this.Dataset.ProcessContentWrap.ProcessAsync(
                                                            pathStringListWrapper,
                                                            outputPathWrapper,
                                                            4u);

                        // Registering the core task on the token is what lets Token.Cancel reach
                        // the running conversion.
                        this.Token.SetAsyncTaskProxy(asyncApiTaskWrapper);

                        // Calls WaitFor with a 1000u timeout again and again until it reports
                        // anything other than WaitTimeOut, keeping the worker thread blocked until
                        // the core task ends.
                        while (asyncApiTaskWrapper.WaitFor(1000u)
                                    == IAsyncTaskProxy.WaitResult.WaitTimeOut)
                        {
                            // no-op
                        }

                        // The proxy is detached before Join, so a cancel confirmed after the task
                        // has finished no longer targets it.
                        this.Token.SetAsyncTaskProxy(null);
                        asyncApiTaskWrapper.Join();

                        return retOuter;
                    });

                    // After the await, execution resumes on the captured context of the caller, so
                    // the completion event and the overlay close run there.
                    if (ret)
                    {
                        this.FileCreateCompleteEvent?.Invoke(outputPath, pathName);
                    }
                    else
                    {
                        string msg = Resources.IDS_DatasetAnothorFile_ErrorMsg;
                        MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetAnothorFile_ErrorMsg", null, msg, null, MsgButtonStyle.OK, HorizontalAlignment.Center,
                                                                            MsgBoxTextColor.Black, null, null, true, true, false, null, string.Empty, string.Empty,
                                                                            string.Empty, string.Empty, false, true);
                    }

                    inst.CloseOverlay();
                }
                catch (OperationCanceledException e)
                {
                    // Cancellation leaves the spinner open under the message box and closes it
                    // only when the message is dismissed, whereas the error path closes it right
                    // away.
                    string msgCancel = Resources.IDS_DatasetCreate_CancelMsg;
                    MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetCreate_CancelMsg", null, msgCancel,
                        (MsgResultState state, object param) =>
                        {
                            OverlayOnOverlayViewModel.Instance.CloseOverlay();
                        }, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null,
                        true, true, false, null, string.Empty, string.Empty, string.Empty, string.Empty, false, true);
                }
                catch (Exception e)
                {
                    // Any other failure from the worker or the core call shows the generic error
                    // message and removes the spinner.
                    string msg = Resources.IDS_DatasetAnothorFile_ErrorMsg;
                    MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetAnothorFile_ErrorMsg", null, msg, null, MsgButtonStyle.OK, HorizontalAlignment.Center,
                                                                        MsgBoxTextColor.Black, null, null, true, true, false, null, string.Empty, string.Empty,
                                                                        string.Empty, string.Empty, false, true);
                    inst.CloseOverlay();
                }
            }
        }

        /// <summary>
        /// データセット作成キャンセル時イベントハンドラ
        /// </summary>
        /// <param name="param">処理結果</param>
        private void OnCreateCancel(object param)
        {
            // Does not cancel by itself. The core task is cancelled only if the user confirms with
            // OK and a token has been published; choosing Cancel leaves the conversion running.
            string msg = Resources.IDS_Dataset_CancelCreateDatasetMsg;
            MsgBoxPresenter.ShowOverlayMessageBox("IDS_Dataset_CancelCreateDatasetMsg", null, msg,
                (MsgResultState state, object parameter) =>
                {
                    if ((state == MsgResultState.OK) && (this.Token != null))
                    {
                        this.Token.Cancel();
                    } 
                }, MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null,
                true, true, false, null, string.Empty, string.Empty, string.Empty, string.Empty, false, false);
        }

        #endregion
    }
}
