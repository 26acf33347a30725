/*
 * Backs the custom tab of the dataset-creation overlay. Create raises GoCustomNextEvent so the
 * host can open the custom wizard, and Cancel closes the overlay and clears dataset log info. Help
 * opens a tutorial document together with its folder.
 */
using log4net;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Items;
using SodaGui.Views.Overlay;
using SodaGui.Views.Overlay.Custom;
using SodaGui.Views.Overlay.Dataset;
using SodaGui.Views.Overlay.Dataset.Custom;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using CustomWizardViewModel = SodaGui.ViewModels.Overlay.Custom.CustomWizardViewModel;

namespace SodaGui.ViewModels.Overlay.Dataset
{
    public class CustomTabViewModel : SharedPropertyBase
    {
        #region Constructors

        public CustomTabViewModel()
        {
            CreateCmd = new SimpleCommand(OnCreate);
            CancelCmd = new SimpleCommand(OnCancel);
            HelpCustomCmd = new SimpleCommand(OnHelpCustom);
        }

        #endregion

        #region Commands

        public ICommand CreateCmd { get; private set; }

        /// <summary>
        /// データ作成ウィンドウ閉じる
        /// </summary>
        public ICommand CancelCmd { get; private set; }

        public ICommand HelpCustomCmd { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised by the Create command; does nothing if the host attaches no handler.
        /// </summary>
        public Action GoCustomNextEvent { get; set; }

        #endregion

        #region Methods

        private void OnCancel(object parameter)
        {
            OverlayViewModel.Instance.CloseOverlay();
            LogSendManager.ClearDatasetLogInfo();
        }

        private void OnCreate(object parameter)
        {
            GoCustomNextEvent?.Invoke();
        }

        /// <summary>
        /// The help click is tracked even when opening fails. The document path comes from the
        /// tutorial document folder plus a resource file name, and the folder comes from the
        /// tutorial entry looked up by resource ID.
        /// </summary>
        private void OnHelpCustom(object parameter)
        {
            LogSendManager.TrackEvent("OnHelpCustom");

            try
            {
                // 指定フォルダのヘルプ文書を開く。
                var fileNameWithExt = Path.Combine(FileUtility.GetTutorialDocPath(), Resources.IDS_CustomTab_CreateCustom_HelpURL);

                // チュートリアル画面を開く時に対象チュートリアルのIDを設定し開く
                var tutorial = FileUtility.GetTutorialItemsFromTutorialID(Resources.IDS_CustomTab_CreateCustom_HelpDirID);
                var tutorialPath = Path.Combine(FileUtility.GetDocPath(), tutorial.Subdir);

                // The document is started before the folder is opened, so if starting it throws,
                // the folder is not opened. Any failure in this block, including the lookups,
                // shows only the file-open-failed message.
                Process.Start(fileNameWithExt);
                FileUtility.OpenFileDirectory(tutorialPath);
            }
            catch
            {
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed);
            }
        }
        #endregion
    }
}
