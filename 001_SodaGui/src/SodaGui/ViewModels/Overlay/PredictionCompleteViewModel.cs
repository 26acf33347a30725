/*
 * Backs the last page of the prediction wizard, kept alive with the result file path and a
 * skip-data flag. Browse opens the result location through FileUtility. Show manual opens the
 * data-usage manual with its associated application and shows a message box if that fails. Finish
 * raises FinishEvent to the owner of the wizard.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using System;
using System.Windows;
using System.Windows.Input;

namespace SodaGui.ViewModels.Overlay
{
    using ViewModels.Bases;
    using ViewModels.Commands;

    class PredictionCompleteViewModel : PredictionWizardPageViewModelBase
    {
        private string resultFilePath;

        public ICommand FinishCmd { get; private set; }
        public ICommand BrowseCmd { get; private set; }
        public ICommand ShowManualCmd { get; private set; }

        /// <summary>
        /// Set once from the constructor; it has no change notification, so the view reads it only
        /// when it first binds.
        /// </summary>
        public bool IsSkipData { get; private set; }
        public event Action FinishEvent;

        public PredictionCompleteViewModel(string resultFilePath, bool skipData) : base(PredictionWizardPhase.Complete)
        {
            this.resultFilePath = resultFilePath;
            this.FinishCmd = new SimpleCommand(this.OnFinish);
            this.BrowseCmd = new SimpleCommand(this.OnBrowse);
            this.ShowManualCmd = new SimpleCommand(this.OnShowManual);
            this.IsSkipData = skipData;
        }

        void OnFinish(object parameter)
        {
            // Raised directly, so the owner must have subscribed before Finish is pressed.
            this.FinishEvent();
        }
        private void OnBrowse(object parameter)
        {
            LogSendManager.TrackEvent("BrowseResultFolder");
            // Passed the result file path, not a folder; FileUtility decides what to show.
            FileUtility.OpenFileDirectory(this.resultFilePath);
        }
        private void OnShowManual(object parameter)
        {
            LogSendManager.TrackEvent("ReferDataUsedManual");
            var filePath = System.IO.Path.Combine(
                FileUtility.GetTutorialDocPath(false),
                Resources.IDS_PredictionDataUsedManual_Path);

            try
            {
                System.Diagnostics.Process.Start(filePath);
            }
            catch
            {
                // A regular message box is used here, whereas the model update page uses the
                // overlay variant.
                MsgBoxPresenter.ShowMessageBox(
                    "IDS_ErrorMsg_FileOpenFailed",
                    null,
                    Resources.IDS_ErrorMsg_FileOpenFailed,
                    null,
                    MsgButtonStyle.OK,
                    HorizontalAlignment.Center,
                    MsgBoxTextColor.Black,
                    null,
                    null,
                    false,
                    true,
                    true,
                    false);
                return;
            }
        }
    }
}
