/*
 * Runs the dataset build in the background for a custom dataset wizard step and reports the
 * outcome. Load creates an OperationTokenSource, publishes it as Token and runs
 * BuildDatasetProcess on the thread pool; a true result loads the core object, sends the workflow
 * log and fires completeEvent. OnCancel asks for confirmation before it cancels that Token, and
 * Load handles an OperationCanceledException by going back a step.
 */
using SodaCoreWrapper;
using SodaGui.Models;
using SodaGui.Models.Overlay.Dataset.Custom;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Overlay.Custom;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    public class CustomBuildDatasetViewModel : CustomWizardViewModelBase
    {
        public Action<DataSet> completeEvent;
        public Action<object> cancelEvent;

        public CustomBuildDatasetViewModel(DataSet dt)
        {
            Model = new CustomBuildDatasetModel();
            this.DataSet = dt;
            this.CancelCmd = new SimpleCommand(OnCancel);
        }

        public DataSet DataSet { get; private set; }

        public ICommand CancelCmd { get; private set; }

        public CustomBuildDatasetModel Model { get; private set; }

        public OperationTokenSource Token { get; private set; }

        /// <summary>
        /// This method is async void, so no caller can await it and every error is handled inside.
        /// A false result from the build raises no event and shows no message.
        /// </summary>
        public async void Load()
        {
            ProcessContentBuilderWrapper _wrapper = DataSet.ProcessContentBuilderWrapper;
            String _datasetPath = DataSet.DatasetPath;
            // The token source lives only for the build; it is disposed when the using block ends,
            // after whichever handler ran.
            using (OperationTokenSource _tokenSrc = new OperationTokenSource())
            {
                try
                {
                    // Register Progress Event
                    this.Token = _tokenSrc;

                    // Progress
                    if (await Task.Run(() => { return this.Model.BuildDatasetProcess(_wrapper, _datasetPath, this.Token); }))
                    {
                        // Success
                        this.DataSet.LoadCoreObject();

                        // Track custom workflow summary
                        LogSendManager.SetCustomWorkFlowLog(this.DataSet);

                        this.completeEvent?.Invoke(this.DataSet);
                    }
                }
                catch (OperationCanceledException)
                {
                    var _msg = Properties.Resources.IDS_DatasetCreate_CancelMsg;
                    Utility.MsgBoxPresenter.ShowOverlayMessageBox("IDS_DatasetCreate_CancelMsg", null, _msg, new MsgResultDelegate((state, param) =>
                    {
                        // GoBackEvent runs only after the user closes the cancel message box.
                        this.GoBackEvent?.Invoke(null);
                    }));
                }
                catch (Exception ex)
                {
                    // データセットの作成に失敗。
                    string msg = Properties.Resources.IDS_CommonError;
                    Utility.MsgBoxPresenter.ShowOverlayMessageBox("IDS_CommonError", null, msg, new MsgResultDelegate((state, param) =>
                    {
                        // Any other failure closes the whole overlay once the message box is
                        // dismissed.
                        OverlayViewModel.Instance.CloseOverlay();
                    }));
                    Logger.Error(string.Format("[Error] CustomAddProcessViewModel OnComplete Error='{0}'", ex.Message));
                }
            }
        }


        /// <summary>
        /// Cancelling takes two steps: the token is cancelled only when the user confirms with OK,
        /// and only after Load has set Token.
        /// </summary>
        private void OnCancel(object parameter)
        {
            string msg = Properties.Resources.IDS_Dataset_CancelCreateDatasetMsg;
            Utility.MsgBoxPresenter.ShowOverlayMessageBox("IDS_Dataset_CancelCreateDatasetMsg", null, msg, (state, param) =>
            {
                if (state == MsgResultState.OK)
                {
                    if (this.Token != null)
                    {
                        this.Token.Cancel();
                    }
                }
            }, MsgButtonStyle.OKCancel, HorizontalAlignment.Center, MsgBoxTextColor.Black, null, null, true, true, false, null, "", "", "", "", false, false);
        }
    }
}
