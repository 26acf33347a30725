/*
 * Creates a new dataset by applying an existing dataset's processing to other files. Load shows a
 * file-selection page whose next event delivers the chosen paths. OnNext builds a uniquely named
 * dataset and runs the apply on a background task under a cancellable token while a spinner is
 * shown. On success it swaps Content to the completion page, whose events are forwarded through
 * CompleteEvent and CreateModelEvent.
 */
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.Dataset.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CompleteView = SodaGui.Views.Overlay.Custom.CustomCompleteView;
using CompleteViewModel = SodaGui.ViewModels.Overlay.Dataset.Custom.CustomCompleteViewModel;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class DatasetCreateSameProcessStepViewModel : SharedPropertyBase
    {
        /// <summary>
        /// Both are relayed from the completion page that OnNext shows after a successful run.
        /// </summary>
        public Action<DataSet> CompleteEvent;
        public Action<DataSet> CreateModelEvent;

        #region Constructors

        public DatasetCreateSameProcessStepViewModel(DataSet dt, Project project, List<String> dtNameList)
        {
            NextCmd = new SimpleCommand(OnNext);
            CloseCmd = new SimpleCommand(OnClose);

            Dataset = dt;
            Project = project;
            Model = new DatasetCreateSameProcessStepModel();
            DatasetNameList = dtNameList;
        }
     
        #endregion

        #region Properties

        public DatasetCreateSameProcessStepModel Model { get; private set; }

        public List<String> DatasetNameList { get; private set; }

        public DataSet Dataset { get; private set; }

        public Project Project { get; private set; }

        #endregion

        #region Commands

        public ICommand CloseCmd { get; private set; }

        public ICommand NextCmd { get; private set; }

        #endregion


        #region

        /// <summary>
        /// Holds the selection page after Load and the completion page after a successful run.
        /// SetProperty notifies the binding so the hosted view switches.
        /// </summary>
        private FrameworkElement content;
        public FrameworkElement Content
        {
            get { return content; }
            private set { SetProperty(ref content, value); }
        }

        /// <summary>
        /// Set at the start of each run so OnCreateCancel can reach the source; it is meant to be
        /// used only while OnNext's using block is active.
        /// </summary>
        public OperationTokenSource Token { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Must be called before Content shows anything. The selection page works on the source
        /// dataset in same-process mode, and its return event closes the overlay.
        /// </summary>
        public void Load()
        {
            var view = new CustomAnotherFileSelectView();
            var vm = new CustomAnotherFileSelectViewModel(null, Dataset, DatasetAnothorFileSelectType.SameProcess);
            vm.Load();
            vm.nextEvent += OnNext;
            vm.returnEvent += OnClose;
            view.DataContext = vm;

            Content = view;
        }

        /// <summary>
        /// Expects the selected paths as a string array; any other parameter returns at once,
        /// before a spinner is shown. The method is async void, so failures are handled by the
        /// catches below.
        /// </summary>
        private async void OnNext(object parameter)
        {
            var dtRows = parameter as string[];
            if (dtRows == null) return;

            OverlayOnOverlayViewModel overlayOnOverlayVM = OverlayOnOverlayViewModel.Instance;

            WaitSpinnerView content = new WaitSpinnerView();
            content.Name += "CreateSameProcessStep";
            WaitSpinnerViewModel vm = new WaitSpinnerViewModel();
            vm.cancelEvent += OnCreateCancel;
            vm.IsCancelButtonVisible = true;
            vm.Title = Resources.IDS_Processing_Msg;
            overlayOnOverlayVM.ShowOverlay(content, vm);

            using (OperationTokenSource tokenSrc = new OperationTokenSource())
            {
                try
                {
                    Token = tokenSrc;

                    var pathList = dtRows.ToList();
                    var dstDt = new DataSet();

                    // The new name starts from the source dataset's name and is made unique
                    // against DatasetNameList. The new dataset is then created in the project and
                    // given the selected paths.
                    var name = StringUtility.GetUniqueName(this.Dataset.Name, this.DatasetNameList);
                    Model.CreateDataset(Project, dstDt, name);
                    pathList.ForEach(path => { dstDt.DatasetSourcePathList.Add(path); });

                    var result = await Task.Run(() => Model.ApplyAnotherFile(this.Dataset, dstDt, pathList, this.Token));

                    // データ作成Overlayはここで解除(コンプリート画面では解除しない)
                    overlayOnOverlayVM.CloseOverlay();

                    if (result == true)
                    {
                        // 結果画面を要求
                        var view = new CompleteView();
                        var viewModel = new CompleteViewModel(dstDt);
                        viewModel.CompleteEvent += DatasetCreateComplete;
                        viewModel.CleateModelEvent += CreateModel;
                        view.DataContext = viewModel;
                        Content = view;

                        LogSendManager.TrackPageView(view.Name);
                        return;
                    }

                    string msg = Resources.IDS_DatasetAnothorFile_ErrorMsg;
                    MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetAnothorFile_ErrorMsg", null, msg);
                }
                catch (OperationCanceledException)
                {
                    // フィードバック
                    String message = Resources.IDS_DatasetCreate_CancelMsg;
                    // Reached when the run ends with OperationCanceledException. The spinner stays
                    // until the cancel message is acknowledged.
                    MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetCreate_CancelMsg", null, message, (state, param) =>
                    {
                        OverlayOnOverlayViewModel.Instance.CloseOverlay();
                    });
                }
                catch (Exception)
                {
                    // エラーメッセージが表示されていない場合があったので追加
                    // ファイルアクセス競合などが怪しいので
                    string msg = Resources.IDS_DatasetAnothorFile_ErrorMsg;
                    // Any other failure shows the same error as a false result and closes the
                    // spinner.
                    MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetAnothorFile_ErrorMsg", null, msg);
                    overlayOnOverlayVM.CloseOverlay();
                    return;
                }
            }
        }

        /// <summary>
        /// OK only calls Cancel on the current token; the run stops when that cancellation surfaces
        /// as OperationCanceledException in OnNext. If no run has started, Token is null and OK
        /// does nothing.
        /// </summary>
        private void OnCreateCancel(Object param)
        {
            String message = Resources.IDS_Dataset_CancelCreateDatasetMsg;
            MsgBoxPresenter.ShowOverlayMessageBox("IDS_Dataset_CancelCreateDatasetMsg", null, message, (state, parameter) =>
            {
                if (state == MsgResultState.OK)
                {
                    if (Token != null)
                    {
                        Token.Cancel();
                    }
                }
            }, MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true, false, null, String.Empty, String.Empty, String.Empty, String.Empty, false, false);
        }

        /// <summary>
        /// Serves both CloseCmd and the selection page's return event; it records a cancel and
        /// closes the overlay without creating anything.
        /// </summary>
        private void OnClose(object parameter)
        {
            LogSendManager.TrackEvent("Cancel");
            OverlayViewModel.Instance.CloseOverlay();
        }

        void DatasetCreateComplete(DataSet dt)
        {
            CompleteEvent?.Invoke(dt);
        }

        void CreateModel(DataSet dt)
        {
            CreateModelEvent?.Invoke(dt);
        }

        #endregion
    }
}
