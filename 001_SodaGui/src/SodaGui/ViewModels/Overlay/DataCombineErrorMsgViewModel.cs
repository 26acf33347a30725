/*
 * View model for the data-combine error dialog on the OverlayOnOverlayViewModel layer. It shows
 * the given error file text and offers two buttons: one opens a how-to document from the tutorial
 * folder, and cancel closes the layer. It raises no change notifications, so SubText is fixed at
 * construction.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// DataCombineErrorMsgを表示するViewModelクラス
    /// </summary>
    internal class DataCombineErrorMsgViewModel
    {
        public DataCombineErrorMsgViewModel(string errorFileText)
        {
            this.CancelCmd = new SimpleCommand(OnCancel);
            this.CreateDataCombineInfoCmb = new SimpleCommand(OnCreateDataCombineInfo);
            // The text is shown as given; it is not copied into any other state.
            this.SubText = errorFileText;
        }

        /// <summary>
        /// Cancelボタン押下時のコマンドプロパティ
        /// </summary>
        public ICommand CancelCmd { get; private set; }

        /// <summary>
        /// HowToCreateFileボタン押下時のコマンドプロパティ
        /// </summary>
        public ICommand CreateDataCombineInfoCmb { get; private set; }

        /// <summary>
        /// エラーファイル表示テキスト
        /// </summary>
        public string SubText { get; private set; }

        /// <summary>
        /// HowToCreateFileボタン押下時
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCreateDataCombineInfo(object parameter)
        {
            LogSendManager.TrackEvent("OnCreateDataCombineInfo");
            // The path joins the folder from GetTutorialDocPath(false) with the how-to file name
            // from the resources. Process.Start opens it with its associated application.
            var filePath = Path.Combine(FileUtility.GetTutorialDocPath(false), Resources.IDS_Datacombine_HowtoCreateFile);

            try
            {
                Process.Start(filePath);
            }
            catch
            {
                // Every exception from Process.Start is caught and shown in an OK-only overlay
                // message box. The error dialog itself is not closed here.
                MsgBoxPresenter.ShowOverlayMessageBox(
                    "IDS_ErrorMsg_FileOpenFailed",
                    null,
                    Resources.IDS_ErrorMsg_FileOpenFailed,
                    null,
                    MsgButtonStyle.OK,
                    HorizontalAlignment.Center,
                    MsgBoxTextColor.Black,
                    null,
                    null,
                    true,
                    true,
                    false,
                    null,
                    "",
                    "",
                    "",
                    "",
                    false,
                    true);
            }
        }

        /// <summary>
        /// Cancelボタン押下時
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCancel(object parameter)
        {
            // Cancel only closes the layer; no event or callback reports it to the host.
            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }
    }
}
