/*
 * Runs the multi-page prediction wizard shown in the overlay, keeping the pages on a stack whose
 * top is the page on screen. Each Push method builds one view and its view model, wires the view
 * model's close, back, next, error and cancel events to further Push methods, to PopPage or to
 * CloseWizard, and then calls PushPage. The route starts on the auto-generate select page when a
 * time-series forecasting model can build its own input, and on a file-select page otherwise. It
 * runs on through input preview, output preview and progress to a completion page. Errors either
 * close the wizard or pop back to the nearest file-selection page.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay;
using SodaGui.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
    class PredictionWizardViewModel : SharedPropertyBase
    {
        /// <summary>
        /// Used by CloseCmd when there is no page, or when the top page gives no close command, so
        /// the overlay can always be closed.
        /// </summary>
        private readonly ICommand defaultCloseCommand;

        /// <summary>
        /// Shared by every page the wizard builds. It also decides the route: the forecasting
        /// model, the dataset flags and the data-combine flag.
        /// </summary>
        private readonly Training training;

        /// <summary>
        /// The top entry is the visible page. Going back pops it. Entries are pushed only by
        /// PushPage.
        /// </summary>
        private Stack<PageData<PredictionWizardPageViewModelBase>> pageStack = new Stack<PageData<PredictionWizardPageViewModelBase>>();

        public PredictionWizardViewModel(Training training)
        {
            defaultCloseCommand = new SimpleCommand(OnDefaultClose);
            this.training = training;
            this.DatasetSelectFileName = string.Empty;
            // Sets the logging manager's custom-event stop flag to true for the whole time the
            // wizard is open. Nothing in this class sets it back.
            LogSendManager.IsStopSendCustomEvent = true;

            // 自動生成する経路
            if (this.IsEnableAutoCreate())
            {
                // The first page pushed here is the stack's bottom entry. Popping it closes the
                // wizard.
                this.PushAutoGenerateSelectPage();
            }
            else
            {
                PushFileSelectPage();
            }
        }

        /// <summary>
        /// 予測に使用された測定データ名
        /// </summary>
        public string DatasetSelectFileName { get; private set; }

        /// <summary>
        /// Reads the top page's phase as an int, and gives 0 when the stack is empty. PushPage and
        /// PopPage raise its change, and so does the timeline page's UpdatePhaseEvent.
        /// </summary>
        public int Phase => (int)(CurrentPage?.ViewModel?.Phase ?? 0);

        /// <summary>
        /// Each page supplies its own close command. This gets re-read after every push or pop
        /// because PushPage and PopPage raise its change.
        /// </summary>
        public ICommand CloseCmd => CurrentPage?.ViewModel.CloseCmd ?? defaultCloseCommand;

        /// <summary>
        /// The view bound into the overlay. It is null before the first push and after the last
        /// pop.
        /// </summary>
        public FrameworkElement CurrentView
        {
            get
            {
                if (pageStack.Count == 0)
                    return null;
                return pageStack.Peek().View;
            }
        }

        private PageData<PredictionWizardPageViewModelBase> CurrentPage
        {
            get
            {
                if (pageStack.Count == 0)
                    return null;
                return pageStack.Peek();
            }
        }

        /// <summary>
        /// Raised by CloseWizard, after the overlay is closed and the close is logged.
        /// </summary>
        public event Action CompleteEvent;

        private void OnDefaultClose(object parameter)
        {
            CloseWizard();
        }

        private void CloseWizard()
        {
            OverlayViewModel.Instance.CloseOverlay();
            LogSendManager.TrackEvent("ClosePredictionDialog");
            CompleteEvent();
        }

        /// <summary>
        /// Order matters. The DataContext is set before the push, so the view shows its own view
        /// model once it is bound. The three change notifications make bindings re-read Phase,
        /// CloseCmd and CurrentView from the new top. The page view is logged under the view's
        /// Name.
        /// </summary>
        private void PushPage(FrameworkElement view, PredictionWizardPageViewModelBase viewModel)
        {
            view.DataContext = viewModel;
            var pd = new PageData<PredictionWizardPageViewModelBase>(view, viewModel);
            pageStack.Push(pd);
            NotifyPropertyChanged(nameof(Phase));
            NotifyPropertyChanged(nameof(CloseCmd));
            NotifyPropertyChanged(nameof(CurrentView));
            LogSendManager.TrackEvent("Next");
            LogSendManager.TrackPageView(view.Name);
            InAppHelpPresenter.ShowInAppHelp(this);
        }

        /// <summary>
        /// Handles the back action. If the stack is already empty, it only closes the overlay and
        /// logs, without raising CompleteEvent.
        /// </summary>
        private void PopPage()
        {
            if (pageStack.Count == 0)
            {
                OverlayViewModel.Instance.CloseOverlay();
                LogSendManager.TrackEvent("ClosePredictionDialog");
                return;
            }

            pageStack.Pop();
            // Popping the bottom page ends the wizard through CloseWizard, which raises
            // CompleteEvent. Otherwise the page below becomes current and is logged as a "Return".
            if (pageStack.Count == 0)
            {
                OverlayViewModel.Instance.CloseOverlay();
                LogSendManager.TrackEvent("ClosePredictionDialog");
                CloseWizard();
                return;
            }
            NotifyPropertyChanged(nameof(Phase));
            NotifyPropertyChanged(nameof(CloseCmd));
            NotifyPropertyChanged(nameof(CurrentView));
            LogSendManager.TrackEvent("Return");
            LogSendManager.TrackPageView(CurrentView.Name);
            InAppHelpPresenter.ShowInAppHelp(this);
        }

        /// <summary>
        /// 通常モードのFileSelectPageへ遷移
        /// </summary>
        private void PushFileSelectPage()
        {
            // 学習時に使用したデータセットを使って可視化を作成するかどうか
            if (this.training.IsCreateFromDataset && this.training.BaseDataset != null)
            {
                // 学習時に使用したデータセットを使って可視化を作成するとき
                var predictionDatasetFileSelectView = new PredictionDatasetFileSelectView();
                // Load runs before the push, while the other pages initialise from their view's
                // Loaded event.
                var vm = new PredictionDatasetFileSelectViewModel(this.training);
                vm.Load();
                // The chosen dataset file name is kept so PushProgressPage can copy it into the
                // Prediction. The generated file then goes straight to input preview, with no
                // data-combine step.
                vm.FileCreateCompleteEvent += (predictionFilePath, dtfileName) =>
                {
                    this.DatasetSelectFileName = dtfileName;
                    PushInputPreviewPage(training, predictionFilePath);
                };

                PushPage(predictionDatasetFileSelectView, vm);
            }
            else
            {
                // それ以外のデータの時
                {
                    PredictionFileSelectView view = new PredictionFileSelectView();
                    // The first flag is true and the other two are false, the opposite of the
                    // auto-generate page's settings. Its isAutoGenerate argument on GoNext is
                    // ignored.
                    PredictionFileSelectViewModel vm = new PredictionFileSelectViewModel(training, true, false, false);
                    view.Loaded += (sender, e) => vm.OnLoaded();
                    vm.CloseEvent += CloseWizard;
                    vm.GoBackEvent += PopPage;
                    vm.GoNextEvent += (isAutoGenerate, predictionFilePath) =>
                    {
                        // With data combining enabled, the selected file first goes through the
                        // combine page, and that page's result feeds the combine-aware input
                        // preview.
                        if (training.IsUseDataCombine)
                        {
                            PushDataCombinePage(predictionFilePath);
                        }
                        else
                        {
                            PushInputPreviewPage(training, predictionFilePath);
                        }
                    };
                    PushPage(view, vm);
                }
            }
        }

        /// <summary>
        /// DataCombine画面へ遷移
        /// </summary>
        /// <param name="selectdFilePath"></param>
        private void PushDataCombinePage(string selectdFilePath)
        {
            PredictionDataCombineView view = new PredictionDataCombineView();
            PredictionDataCombineViewModel vm = new PredictionDataCombineViewModel(training, selectdFilePath);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.GoBackEvent += PopPage;
            // isCombineComplete is passed on to input preview, to output preview and then to the
            // progress page.
            vm.GoNextEvent += (isAutoGenerate, predictionFilePath, isCombineComplete) => PushInputPreviewPageFromCombine(training, predictionFilePath, isCombineComplete);
            PushPage(view, vm);
        }

        /// <summary>
        /// InputPreviewPageへ遷移
        /// </summary>
        private void PushInputPreviewPage(Training training, string predictionFilePath)
        {
            PredictionInputPreviewView view = new PredictionInputPreviewView();
            PredictionInputPreviewViewModel vm = new PredictionInputPreviewViewModel(training, predictionFilePath);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.GoBackEvent += PopPage;
            // Only the column names go on to output preview. The list items are dropped on this
            // route.
            vm.GoNextEvent += (columnNames, listItem) => PushOutputPreviewPage(predictionFilePath, columnNames);
            string messageID, errorMessage, manualLink, manualText;
            // The page is checked before it is pushed. If OnInit fails, the page is never shown,
            // so the stack top stays on the page that asked for it. OnError then reports the
            // failure without the manual link and text.
            if (!vm.OnInit(out messageID, out errorMessage, out manualLink, out manualText))
            {
                OnError(messageID, errorMessage);
                return;
            }
            PushPage(view, vm);
        }

        private void PushInputPreviewPageFromCombine(Training training, string predictionFilePath, bool isCombineComplete)
        {
            PredictionInputPreviewView view = new PredictionInputPreviewView();
            PredictionInputPreviewViewModel vm = new PredictionInputPreviewViewModel(training, predictionFilePath);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.GoBackEvent += PopPage;
            vm.GoNextEvent += (columnNames, listItem) => PushOutputPreviewPageFromDataCombine(predictionFilePath, columnNames, isCombineComplete, listItem);
            string messageID, errorMessage, manualLink, manualText;
            // This is the same pre-push check as PushInputPreviewPage, but it uses the combine
            // result. On failure the manual link and text are shown in the error box.
            if (!vm.OnInitFromDataCombine(isCombineComplete, out messageID, out errorMessage, out manualLink, out manualText))
            {
                OnError(messageID, errorMessage, manualLink, manualText);
                return;
            }
            PushPage(view, vm);
        }

        /// <summary>
        /// 自動生成が可能かどうか
        /// </summary>
        /// <returns></returns>
        private bool IsEnableAutoCreate()
        {
            // Returns true only when the prediction type is TimelinePrediction, the
            // time-regression model and the forecast preprocessor both exist, and the preprocessor
            // reports that it can generate forecasting data for that model. In every other case it
            // returns false.
            var usedTDList = training.TrainingDatas
                .Where(td => td.IsUsed && (td.Column.GetUsage() != SodaCoreWrapper.ColumnUsage.TargetColumn))
                .ToList();

            var predictionType = training.PredictionType == PredictionType.TimelinePrediction; // 時系列予測タイプである
            var canGenerateForcastingDataFlag = false;

            if (predictionType && training.Core.LearningModelTimeRegression != null && training.Core.TLForecastDataPreprocessorWrapper != null)
            {
                var predictionModel = training.Core.LearningModelTimeRegression; // wrapperが複数になった時のためにわけている
                canGenerateForcastingDataFlag = training.Core.TLForecastDataPreprocessorWrapper.CanGenerateForcastingData(predictionModel);
            }

            return canGenerateForcastingDataFlag;
        }

        /// <summary>
        /// 自動生成モードのPhase2へ
        /// </summary>
        private void PushAutoGenerateSelectPage()
        {
            PredictionAutoGenerateSelectView view = new PredictionAutoGenerateSelectView();
            // The third flag is true when the training was built from a dataset that is still
            // present. It is the same condition the GoNext handler checks below.
            PredictionFileSelectViewModel vm = new PredictionFileSelectViewModel(training, false, true, training.IsCreateFromDataset && training.BaseDataset != null);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.GoBackEvent += PopPage;
            vm.GoNextEvent += (isAutoGenerate, predictionFilePath) =>
            {
                // Automatic generation skips file selection and previews the generated time-series
                // input.
                if (isAutoGenerate)
                {
                    // 自動生成のとき
                    PushTimelineInputPreviewPage();
                }
                else
                {
                    // 手動で選択したファイルを使うとき
                    if (this.training.IsCreateFromDataset && this.training.BaseDataset != null)
                    {
                        // 学習時に使用したデータセットを使って可視化を作成するとき
                        var predictionDatasetFileSelectView = new PredictionDatasetFileSelectView();
                        var datasetVm = new PredictionDatasetFileSelectViewModel(this.training);
                        datasetVm.Load();
                        datasetVm.FileCreateCompleteEvent += (predictionDatasetFilePath, dtFileName) =>
                        {
                            this.DatasetSelectFileName = dtFileName;
                            PushInputPreviewPage(training, predictionDatasetFilePath);
                        };

                        PushPage(predictionDatasetFileSelectView, datasetVm);
                    }
                    else
                    {
                        PushInputPreviewPage(training, predictionFilePath);
                    }
                }
            };
            PushPage(view, vm);
        }

        /// <summary>
        /// async void, because failures are shown with an awaited message box before the wizard
        /// closes. This page can move through more than one phase on its own, so it reports changes
        /// through UpdatePhaseEvent.
        /// </summary>
        private async void PushTimelineInputPreviewPage()
        {
            PredictionTimelinePreviewView view = new PredictionTimelinePreviewView();
            PredictionTimelinePreviewViewModel vm = new PredictionTimelinePreviewViewModel(training);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.GoBackEvent += PopPage;
            vm.UpdatePhaseEvent += () => NotifyPropertyChanged(nameof(Phase));
            // Its output is final, so it goes straight to the completion page without output
            // preview or progress.
            vm.GoNextEvent += (outputPath, isSkipData) => PushCompletePage(outputPath, isSkipData);
            // Errors here are shown with an OK-only box and then close the wizard. They do not
            // return to file selection the way OnError does.
            vm.ErrorEvent += async (messageID, errorMessage, mnlLink, mnlText) =>
            {
                await MsgBoxPresenter.ShowMessageBoxAsync(messageID, null, errorMessage, MsgButtonStyle.OK, HorizontalAlignment.Center,
                    MsgBoxTextColor.Black, null, null, false, true, true, false, null, string.Empty, string.Empty, mnlLink, mnlText, false, true);
                CloseWizard();
            };
            // The wizard is closed first, and the cancel notice is then shown as an overlay
            // message.
            vm.CancelEvent += () =>
            {
                CloseWizard();
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_Prediction_CancelMsg", null, Resources.IDS_Prediction_CancelMsg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black,
                    null, null, true, true, false, null, string.Empty, string.Empty, string.Empty, string.Empty, false, true);
            };

            // If OnInit fails, the page is never pushed. After the user dismisses the message, the
            // whole wizard closes, including the auto-generate select page below it.
            if (!vm.OnInit(out string messageID, out string errorMessage, out string manualLink, out string manualText))
            {
                await MsgBoxPresenter.ShowMessageBoxAsync(messageID, null, errorMessage, MsgButtonStyle.OK, HorizontalAlignment.Center,
                    MsgBoxTextColor.Black, null, null, false, true, true, false, null, string.Empty, string.Empty, manualLink, manualText, false, true);
                CloseWizard();
                return;
            }

            PushPage(view, vm);
        }

        private void PushOutputPreviewPage(string predictionFilePath, string[] columnNames)
        {
            PredictionOutputPreviewView view = new PredictionOutputPreviewView();
            // The true and null arguments match the non-combine route: the combine is treated as
            // complete, with no preview list items.
            PredictionOutputPreviewViewModel vm = new PredictionOutputPreviewViewModel(training, predictionFilePath, columnNames, true, null);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.GoBackEvent += PopPage;
            vm.GoNextEvent += output => PushProgressPage(output);
            vm.ErrorEvent += (messageID, errorMessage, manualLink, manualText) => OnError(messageID, errorMessage, manualLink, manualText);
            PushPage(view, vm);
        }

        /// <summary>
        /// 結果CSVを出力するときにDataCombineを使うためのOutputPreviewページ
        /// </summary>
        /// <param name="predictionFilePath"></param>
        /// <param name="columnNames"></param>
        private void PushOutputPreviewPageFromDataCombine(string predictionFilePath, string[] columnNames, bool isDataCombineComplete, List<PredictionInputPreviewViewModel.ListItem> listItem)
        {
            PredictionOutputPreviewView view = new PredictionOutputPreviewView();
            // Receives the combine flag and the input-preview list items, so output settings can
            // reflect the combined data.
            PredictionOutputPreviewViewModel vm = new PredictionOutputPreviewViewModel(training, predictionFilePath, columnNames, isDataCombineComplete, listItem);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.GoBackEvent += PopPage;
            vm.GoNextEvent += output => PushProgressPageDataCombine(output, isDataCombineComplete);
            vm.ErrorEvent += (messageID, errorMessage, manualLink, manualText) => OnError(messageID, errorMessage, manualLink, manualText);
            PushPage(view, vm);
        }

        /// <summary>
        /// Builds the Prediction to run from the output-preview choices. The current time is
        /// converted to the current culture, then used both for the constructor and for Date. Both
        /// data paths take the same file path. DatasetSelectFileName carries the name stored by a
        /// dataset file-select page, or empty if none was used.
        /// </summary>
        private void PushProgressPage(PredictionOutputPreviewViewModel.Output output)
        {
            var tr = training;
            var now = SodaGui.Utility.DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
            var p = new Prediction(now)
            {
                IsAutoCreatePredictionFile = false,
                IsLabelOut = output.isLabelOut,
                IsAddOriginalData = output.isAddOriginalData,
                IsAddPredictionReasons = output.isAddPredictionReasons,
                IsOmitID = output.isOmitID,
                PrimaryColumnName = output.primaryColumnName,
                PredictionDataPath = output.predictionFilePath,
                InputPredictionDataPath = output.predictionFilePath,
                Date = now,
                IsAddOldModelRes = output.isAddOldModelRes,
                Threshold = output.threshold,
                DatasetSelectFileName = this.DatasetSelectFileName
            };
            PredictionProgressView view = new PredictionProgressView();
            // The final false is the spot where the combine route passes true for an unfinished
            // combine.
            PredictionProgressViewModel vm = new PredictionProgressViewModel(tr, p, output.outputFilePath, false);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.CompleteEvent += (outputPath, isSkipData) =>
            {
                // Clears the time-series auto-prediction flag in the log to an empty string before
                // the completion page is shown.
                LogSendManager.SetLogElement(LogKeyName.TimeSeriesPredictAutoFlag, "");
                PushCompletePage(outputPath, isSkipData);
            };
            vm.CancelEvent += () =>
            {
                CloseWizard();
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_Prediction_CancelMsg", null, Resources.IDS_Prediction_CancelMsg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black,
                    null, null, true, true, false, null, string.Empty, string.Empty, string.Empty, string.Empty, false, true);
            };
            vm.ErrorEvent += (messageID, errorMessage, manualLink, manualText) => OnError(messageID, errorMessage, manualLink, manualText);
            PushPage(view, vm);
        }

        /// <summary>
        /// Differs from PushProgressPage by recording the combine base file path. It does not set
        /// IsAddOldModelRes or DatasetSelectFileName.
        /// </summary>
        private void PushProgressPageDataCombine(PredictionOutputPreviewViewModel.Output output, bool isDatacombineComplete)
        {
            var tr = training;
            var now = SodaGui.Utility.DateTimeExtension.ConvertCurrentCultureDatetime(DateTime.Now);
            var p = new Prediction(now)
            {
                IsAutoCreatePredictionFile = false,
                IsLabelOut = output.isLabelOut,
                IsAddOriginalData = output.isAddOriginalData,
                IsAddPredictionReasons = output.isAddPredictionReasons,
                IsOmitID = output.isOmitID,
                PrimaryColumnName = output.primaryColumnName,
                PredictionDataPath = output.predictionFilePath,
                InputPredictionDataPath = output.predictionFilePath,
                Date = now,
                Threshold = output.threshold,
                DataCombineBasePredictFilePath = output.datacombineBasePath
            };
            PredictionProgressView view = new PredictionProgressView();
            // Passes true when the data combine did not complete. For example,
            // isDatacombineComplete=false gives !false = true.
            PredictionProgressViewModel vm = new PredictionProgressViewModel(tr, p, output.outputFilePath, !isDatacombineComplete);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.CompleteEvent += (outputPath, isSkipData) =>
            {
                LogSendManager.SetLogElement(LogKeyName.TimeSeriesPredictAutoFlag, "");
                PushCompletePage(outputPath, isSkipData);
            };
            vm.CancelEvent += () =>
            {
                CloseWizard();
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_Prediction_CancelMsg", null, Resources.IDS_Prediction_CancelMsg, null, MsgButtonStyle.OK, HorizontalAlignment.Center, MsgBoxTextColor.Black,
                    null, null, true, true, false, null, string.Empty, string.Empty, string.Empty, string.Empty, false, true);
            };
            vm.ErrorEvent += (messageID, errorMessage, manualLink, manualText) => OnError(messageID, errorMessage, manualLink, manualText);
            PushPage(view, vm);
        }

        /// <summary>
        /// Both the close and the finish action end the wizard through CloseWizard.
        /// </summary>
        private void PushCompletePage(string resultFilePath, bool skipData)
        {
            PredictionCompleteView view = new PredictionCompleteView();
            PredictionCompleteViewModel vm = new PredictionCompleteViewModel(resultFilePath, skipData);
            view.Loaded += (sender, e) => vm.OnLoaded();
            vm.CloseEvent += CloseWizard;
            vm.FinishEvent += CloseWizard;
            PushPage(view, vm);
        }

        /// <summary>
        /// Shows an OK/Cancel box whose OK button is labelled for choosing another file. Cancel
        /// closes the wizard. OK pops pages until the top is one of the three file-selection pages.
        /// For example, with [FileSelect, InputPreview, OutputPreview], two pops leave FileSelect
        /// on top.
        /// </summary>
        private async void OnError(string messageID, string errorMessage)
        {
            if (await MsgBoxPresenter.ShowMessageBoxAsync(messageID, null, errorMessage, MsgButtonStyle.OKCancel, HorizontalAlignment.Center,
                MsgBoxTextColor.Black, Resources.IDS_PredictionDataInput_OtherFile, Resources.IDS_Msg_Cancel, false, false, true, false, null, string.Empty, string.Empty,
                 string.Empty, string.Empty, false, false) == MsgResultState.OK)
            {
                while (true)
                {
                    // If popping empties the stack, no file-selection page is left to return to,
                    // so the wizard is closed.
                    if (CurrentPage == null)
                    {
                        CloseWizard();
                        break;
                    }
                    // The dataset file-select page counts as a stopping point too. On the auto
                    // route with a dataset, the loop stops there before it reaches the
                    // auto-generate select page.
                    if (CurrentPage.View is PredictionFileSelectView ||
                        CurrentPage.View is PredictionAutoGenerateSelectView ||
                        CurrentPage.View is PredictionDatasetFileSelectView)
                        break;
                    PopPage();
                }
            }
            else
            {
                CloseWizard();
            }
        }

        /// <summary>
        /// Same pop-back behaviour as the two-argument overload, but the error box also carries the
        /// manual link and text. It is used by the combine input preview, output preview and
        /// progress pages.
        /// </summary>
        private async void OnError(string messageID, string errorMessage, string manualLink, string manualText)
        {
            if (await MsgBoxPresenter.ShowMessageBoxAsync(messageID, null, errorMessage, MsgButtonStyle.OKCancel, HorizontalAlignment.Center,
                MsgBoxTextColor.Black, Resources.IDS_PredictionDataInput_OtherFile, Resources.IDS_Msg_Cancel, false, false, true, false, null, string.Empty, string.Empty,
                 manualLink, manualText, false, false) == MsgResultState.OK)
            {
                while (true)
                {
                    // The loop ends with CloseWizard once no page is left on the stack.
                    if (CurrentPage == null)
                    {
                        CloseWizard();
                        break;
                    }
                    // Stops at whichever file-selection page is nearest the top, so the user picks
                    // a new file from the page where the current one was chosen.
                    if (
                        CurrentPage.View is PredictionFileSelectView ||
                        CurrentPage.View is PredictionAutoGenerateSelectView ||
                        CurrentPage.View is PredictionDatasetFileSelectView)
                        break;
                    PopPage();
                }
            }
            else
            {
                CloseWizard();
            }
        }
    }
}
