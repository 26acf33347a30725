/*
 * Runs a multi-page overlay wizard that builds a custom dataset, moving through a read-file page,
 * a processing-steps page, a build page and a completion page. Pages are kept on a stack of view
 * and view-model pairs, and CurrentView always shows the top one. Each page's view model raises
 * events that this class wires to push the next page or pop back. Load starts at the read-file
 * page with a fresh dataset, while CopyDataLoad builds a dataset from an existing one on a
 * background task and opens directly at the processing page. Completion and model-creation
 * requests are forwarded through CompleteEvent and CreateModelEvent.
 */
using log4net;
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Custom;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.Custom;
using SodaGui.Views.Overlay.Dataset.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ViewPageData = SodaGui.ViewModels.Items.PageData;

namespace SodaGui.ViewModels.Overlay.Custom
{
    public class CustomWizardViewModel : Dataset.DatasetWizardPageViewModelBase
    {
        #region Fields

        /// <summary>
        /// Backing field for PhaseTitle; it starts as the data-create title and becomes the
        /// add-process title once a processing or build page is pushed.
        /// </summary>
        private string phaseTitle;
        private bool isCloseButtonVisible;
        /// <summary>
        /// Handed to the read-file page view model when PushReadFilePage runs, so it must be
        /// assigned before Load; a later assignment does not reach a page that is already created.
        /// </summary>
        public Action<TemplateItem> goTimelineDataConvertNextEvent;
        /// <summary>
        /// The top entry is the visible page; an empty stack makes CurrentView null.
        /// </summary>
        private Stack<ViewPageData> pageStack = new Stack<ViewPageData>();

        #endregion

        #region Constructors

        /// <summary>
        /// Only sets up state and commands; Load or CopyDataLoad must follow to create the manager
        /// and the first page. datasetNameList is what SetDatasetName checks new names against.
        /// </summary>
        public CustomWizardViewModel(Project proj, List<String> datasetNameList)
        {
            NextCmd = new SimpleCommand(OnNext);
            ReturnCmd = new SimpleCommand(OnReturn);
            Model = new CustomWizardModel();
            CurrentProject = proj;
            PhaseTitle = Resources.IDS_DatasetCreate_DataCreateTitle;
            IsCloseButtonVisible = false;
            DatasetNameList = datasetNameList;
        }

        #endregion

        public List<string> DatasetNameList { get; private set; }

        /// <summary>
        /// Raised by PopPage when going back from the first page leaves the stack empty, so the
        /// host can return to its dataset-create screen.
        /// </summary>
        public Action BackDatasetCreatePageEvent { get; set; }

        #region Events

        /// <summary>
        /// Raised by the completion page, or by OnClose when the completion page is on top.
        /// </summary>
        public event Action<DataSet> CompleteEvent;

        public event Action<DataSet> CreateModelEvent;

        #endregion

        #region Commands

        public System.Windows.Input.ICommand NextCmd { get; private set; }

        public System.Windows.Input.ICommand ReturnCmd { get; private set; }

        #endregion

        #region Properties

        public Project CurrentProject { get; private set; }

        public DataSet Dataset { get; private set; }

        public CustomWizardModel Model { get; private set; }

        /// <summary>
        /// Created by Load or CopyDataLoad and passed to the read-file and add-process view models,
        /// so it must exist before those pages are pushed.
        /// </summary>
        public CustomModeManagerWrapper CustomModelManager { get; private set; }

        /// <summary>
        /// False on the read-file and build pages and true on the add-process and completion pages;
        /// PopPage recomputes it from the page that becomes visible.
        /// </summary>
        public bool IsCloseButtonVisible
        {
            get { return isCloseButtonVisible; }
            private set { SetProperty(ref isCloseButtonVisible, value); }
        }

        public string PhaseTitle
        {
            get { return phaseTitle; }
            private set { SetProperty(ref phaseTitle, value); }
        }

        // Command の ViewModel に引き渡される UI の内容を提供します。
        public FrameworkElement CurrentView
        {
            get
            {
                if (pageStack.Count == 0) return null;
                return pageStack.Peek().View;
            }
        }

        #endregion

        /// <summary>
        /// The manager is created first because PushReadFilePage passes it to the page. If creation
        /// throws, no page is pushed and acknowledging the error box closes the whole overlay.
        /// </summary>
        public void Load()
        {
            try
            {
                CustomModelManager = Model.CreateCustomModeManager(SettingManager.CultureName);
                PushReadFilePage();
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel Load Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// The method is async void, so every failure must be caught here. A spinner is shown over
        /// the overlay while the dataset is built on the thread pool. The catch closes that spinner
        /// as well as showing the error.
        /// </summary>
        public async void CopyDataLoad(DataSet srcdt)
        {
            try
            {
                IsCloseButtonVisible = true;
                OverlayOnOverlayViewModel overlayOnOverlayVM = OverlayOnOverlayViewModel.Instance;
                WaitSpinnerView content = new WaitSpinnerView();
                content.Name += "_CopyDataLoad";
                WaitSpinnerViewModel vm = new WaitSpinnerViewModel();
                vm.Title = Resources.IDS_Processing_Msg;
                overlayOnOverlayVM.ShowOverlay(content, vm);

                Task task = Task.Run(() =>
                {
                    // The manager, the new dataset and the copied content builder are all created
                    // inside the task, so nothing below runs until it finishes.
                    CustomModelManager = Model.CreateCustomModeManager(SettingManager.CultureName);
                    this.Dataset = Model.CreateDataset(CurrentProject);
                    var pcb = Model.LoadCopyContentBuilder(CustomModelManager, srcdt);
                    Dataset.ProcessContentBuilderWrapper = pcb;
                    // The copy gets the source dataset's related source paths and its name.
                    // PushAddProccessPageFromCopy then uses that name as the base for a unique
                    // name.
                    srcdt.RelationDatasetSourcePathList.ForEach(path => { Dataset.DatasetSourcePathList.Add(path); });
                    Dataset.Name = srcdt.Name;
                });
                await task;

                // The page is pushed before the spinner closes, so the processing page is already
                // in place when the spinner disappears.
                PushAddProccessPageFromCopy(this.Dataset);
                overlayOnOverlayVM.CloseOverlay();
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel Load Error='{0}'", ex.Message));
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
        }

        /// <summary>
        /// Pops one page and closes the overlay if the stack was already empty or becomes empty.
        /// Unlike PopPage, it raises no back event and does not change the close button.
        /// </summary>
        private void OnReturn(object parameter)
        {
            try
            {
                if (pageStack.Count == 0)
                {
                    OverlayViewModel.Instance.CloseOverlay();
                    return;
                }

                pageStack.Pop();
                if (pageStack.Count == 0)
                {
                    OverlayViewModel.Instance.CloseOverlay();
                    return;
                }

                NotifyPropertyChanged("CloseCmd");
                NotifyPropertyChanged("CurrentView");
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel OnReturn Error='{0}'", ex.Message));
            }
        }

        private void OnNext(object parameter)
        {
        }

        /// <summary>
        /// Every page goes through here. It binds the view to its view model and pushes the pair.
        /// It then notifies CurrentView so the host binding switches pages, records a "Next" event
        /// and a page view under the view's name, and refreshes in-app help for the new page.
        /// </summary>
        private void PushPage(FrameworkElement view, CustomWizardViewModelBase viewModel)
        {
            try
            {
                view.DataContext = viewModel;
                var data = new ViewPageData(view, viewModel);
                pageStack.Push(data);
                NotifyPropertyChanged("CurrentView");
                LogSendManager.TrackEvent("Next");

                LogSendManager.TrackPageView(view.Name);
                InAppHelpPresenter.ShowInAppHelp(this);
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel PushPage Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// Back handler wired to each page's GoBackEvent. For example, with a stack of read-file
        /// and add-process pages, popping leaves the read-file page on top, so the close button is
        /// hidden. With only the read-file page, popping empties the stack and raises
        /// BackDatasetCreatePageEvent. CurrentView is then null, so the close button is set visible
        /// and no tracking is done.
        /// </summary>
        private void PopPage(object param)
        {
            try
            {
                if (pageStack.Count == 0)
                {
                    OverlayViewModel.Instance.CloseOverlay();
                    return;
                }

                pageStack.Pop();

                if (pageStack.Count == 0)
                {
                    BackDatasetCreatePageEvent?.Invoke();
                }

                //ボタン表示変更
                if (CurrentView is CustomReadFileView)
                {
                    IsCloseButtonVisible = false;
                }
                else
                {
                    IsCloseButtonVisible = true;
                }

                // ページ戻り通知
                NotifyPropertyChanged("CurrentView");
                if (CurrentView != null)
                {
                    LogSendManager.TrackEvent("Return");
                    LogSendManager.TrackPageView(CurrentView.Name);
                    InAppHelpPresenter.ShowInAppHelp(this);
                }
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, p) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel PopPage Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// The read-file page's next event leads to PushAddProccessPage, which expects the dataset
        /// as its parameter. A fresh dataset is created here, replacing any earlier one in Dataset,
        /// and it is loaded into the page before the page is pushed.
        /// </summary>
        private void PushReadFilePage()
        {
            try
            {
                // ボタン表示切り替え
                IsCloseButtonVisible = false;

                var view = new CustomReadFileView();
                var vm = new CustomReadFileViewModel(CustomModelManager, CurrentProject);
                vm.GoNextEvent += PushAddProccessPage;
                vm.GoBackEvent += PopPage;
                vm.goTimelineDataConvertNextEvent = goTimelineDataConvertNextEvent;
                view.DataContext = vm;

                this.Dataset = Model.CreateDataset(CurrentProject);
                vm.Load(Dataset);

                this.PushPage(view, vm);
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel PushReadFilePage Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// Reached from the read-file page's next event. A parameter that is not a DataSet is
        /// ignored and no page is pushed.
        /// </summary>
        private void PushAddProccessPage(object param)
        {
            try
            {
                if (param is DataSet)
                {
                    DataSet dt = param as DataSet;
                    // With no default name, the name comes from the first source path's file name.
                    // The result is made unique and the dataset is saved before the page is built.
                    SetDatasetName(dt);

                    //戻るボタン表示
                    IsCloseButtonVisible = true;

                    // set content, view model and event next at parameter
                    var view = new CustomAddProcessView();
                    var vm = new CustomAddProcessViewModel(dt, CustomModelManager);
                    vm.GoBackEvent += PopPage;
                    view.DataContext = vm;

                    // Load() can't work in ctor. run now
                    vm.Load();

                    // The add-process page hands its dataset to the build page when it completes.
                    vm.completeEvent = PushBuildDatasetPage;
                    this.PushPage(view, vm);

                    PhaseTitle = Resources.IDS_DatasetCreate_AddProcessTitle;
                }
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, p) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel PushAddProccessPage Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// Same as PushAddProccessPage, except that the copied dataset's own name is used as the
        /// base for the unique name instead of a source file name.
        /// </summary>
        private void PushAddProccessPageFromCopy(object param)
        {
            try
            {
                if (param is DataSet)
                {
                    DataSet dt = param as DataSet;
                    SetDatasetName(dt, dt.Name);

                    //戻るボタン表示
                    IsCloseButtonVisible = true;

                    // set content, view model and event next at parameter
                    var view = new CustomAddProcessView();
                    var vm = new CustomAddProcessViewModel(dt, CustomModelManager);
                    vm.GoBackEvent += PopPage;
                    view.DataContext = vm;

                    // Load() can't work in ctor. run now
                    vm.Load();

                    vm.completeEvent = PushBuildDatasetPage;
                    this.PushPage(view, vm);

                    PhaseTitle = Resources.IDS_DatasetCreate_AddProcessTitle;
                }
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, p) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel PushAddProccessPage Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// The build page's view model is loaded only after the page is pushed and CurrentView has
        /// been notified. Its completion leads to the completion page.
        /// </summary>
        private void PushBuildDatasetPage(DataSet dt)
        {
            try
            {
                IsCloseButtonVisible = false;
                var view = new CustomBuildDatasetView();
                var vm = new CustomBuildDatasetViewModel(dt);
                vm.completeEvent += PushCompletePage;
                vm.GoBackEvent += PopPage;

                PushPage(view, vm);

                PhaseTitle = Resources.IDS_DatasetCreate_AddProcessTitle;

                vm.Load();
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, p) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel PushBuildDatasetPage Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// No back handler is wired, so the completion page cannot pop itself. Its two events are
        /// relayed outward through CompleteEvent and CreateModelEvent.
        /// </summary>
        private void PushCompletePage(DataSet dt)
        {
            try
            {
                IsCloseButtonVisible = true;
                var view = new CustomCompleteView();
                var vm = new CustomCompleteViewModel(dt);
                vm.CompleteEvent += DatasetCreateComplete;
                vm.CleateModelEvent += DatasetCreateModel;

                PushPage(view, vm);
            }
            catch (Exception ex)
            {
                String message = Resources.IDS_CommonError;
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, message, (state, param) =>
                {
                    OverlayViewModel.Instance.CloseOverlay();
                });

                Logger.Error(String.Format("[Error] CustomWizardViewModel PushCompletePage Error='{0}'", ex.Message));
            }
        }

        void DatasetCreateModel(DataSet dt)
        {
            CreateModelEvent?.Invoke(dt);
        }

        void DatasetCreateComplete(DataSet dt)
        {
            CompleteEvent?.Invoke(dt);
        }

        /// <summary>
        /// Closing from the completion page reports the current dataset as complete, with no
        /// confirmation and no deletion. On any other page, OK removes the dataset and clears its
        /// log info before the base close, and Cancel leaves the wizard as it is.
        /// </summary>
        protected override void OnClose(object parameter)
        {
            // モデル構築画面の×はモデル生成はしない
            if (pageStack.Peek().ViewModel is CustomCompleteViewModel)
            {
                CompleteEvent?.Invoke(Dataset);
                return;
            }

            // 確認メッセージボックスを表示
            String msg = Resources.IDS_CustomWizard_CancelCreateDatasetMsg;
            MsgBoxPresenter.ShowOverlayMessageBox("IDS_CustomWizard_CancelCreateDatasetMsg", null, msg, (state, param) =>
            {
                if (state == MsgResultState.OK)
                {
                    if (Dataset != null)
                    {
                        Dataset.RemoveDataset();
                        LogSendManager.ClearDatasetLogInfo();
                    }

                    base.OnClose(parameter);
                }
            }, MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true, false, null, String.Empty, String.Empty, String.Empty, String.Empty, false, false);
        }

        /// <summary>
        /// For example, with an empty defaultName and a first source path of "C:\data\run1.csv",
        /// the base name is "run1". It is then made unique against DatasetNameList, and the dataset
        /// is saved with the result.
        /// </summary>
        private void SetDatasetName(DataSet dt, string defaultName = "")
        {
            // デフォルトデータセット名設定
            string name = defaultName;
            if (string.IsNullOrEmpty(defaultName))
            {
                name = FileUtility.GetFileNameWithoutExtension(dt.DatasetSourcePathList.FirstOrDefault());
            }
            dt.Name = StringUtility.GetUniqueName(name, this.DatasetNameList);

            // 書き込む
            dt.Save();
        }
    }
}
