/*
 * Plays a looping data-combine tutorial GIF inside a WPF overlay by hosting a Windows Forms
 * AnimationPictureBox in a WindowsFormsHost, which is exposed to the view as AnimationContent. The
 * constructor wires the commands and restarts the GIF each time it ends. It also subscribes to the
 * third-level overlay's display and close events so the host can be hidden while that overlay is
 * open. The proceed and cancel commands both call Release and then close the overlay. Only cancel
 * also raises OnCancelEvt.
 */
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Utility;
using System.Windows;
using SodaGui.Views.Controls;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Bases;
using SodaGui.Properties;
using System;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace SodaGui.ViewModels.Overlay
{
    public class DataCombineTutorialViewModel : SharedPropertyBase
    {
        private FrameworkElement animationContent;

        AnimationPictureBox pictureBox;
        WindowsFormsHost formsHost;

        public event EventHandler OnCancelEvt;

        public DataCombineTutorialViewModel()
        {
            ProgressDataCombineCmd = new SimpleCommand(OnProgressDataCombine);
            CancelCmd = new SimpleCommand(OnCancel);
            HelpDataCombineCmd = new SimpleCommand(OnHelpDataCombine);

            pictureBox = new AnimationPictureBox();
            // Replaying on AnimationEnded makes the GIF loop indefinitely. Each pass calls
            // SetImage again and reassigns AnimationContent.
            pictureBox.AnimationEnded += (sender, e) =>
            {
                PlayAnimation();
            };

            formsHost = new WindowsFormsHost();
            formsHost.Child = pictureBox;

            // A WindowsFormsHost draws above any WPF content layered over it. It is therefore
            // hidden while the third-level overlay is shown and made visible again when that
            // overlay closes. Release removes both handlers.
            OverlayOnThirdOverlayViewModel.Instance.OnDisplayed += OnOverlayDisplayed;
            OverlayOnThirdOverlayViewModel.Instance.OnClosed += OnOverlayClosed;

            PlayAnimation();
        }

        public ICommand ProgressDataCombineCmd { get; private set; }

        public ICommand CancelCmd { get; private set; }

        public ICommand HelpDataCombineCmd { get; private set; }

        public FrameworkElement AnimationContent
        {
            get
            {
                return animationContent;
            }
            set
            {
                SetProperty(ref animationContent, value);
            }
        }

        private void OnHelpDataCombine(object parameter)
        {
            LogSendManager.TrackEvent("OnHelpDataCombine");

            // The manual path is the local tutorial document folder (isIndexOuterSite: false)
            // combined with a file name from resources. Process.Start opens it with the shell's
            // default handler.
            string outerPath = Path.Combine(FileUtility.GetTutorialDocPath(isIndexOuterSite: false), Resources.IDS_Datacombine_ManualPath);
            try
            {
                Process.Start(outerPath);
            }
            catch
            {
                // Any failure to open the file is reported through the overlay message box
                // variant, and the command then ends.
                MsgBoxPresenter.ShowOverlayMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed);

                return;
            }
        }

        private void OnCancel(object parameter)
        {
            // Release runs before the overlay closes, so the animation is stopped and the event
            // subscriptions are gone before the view is torn down.
            Release();

            OverlayOnOverlayViewModel.Instance.CloseOverlay();

            // This is raised after the overlay has closed. The null-conditional call means having
            // no subscriber is fine. The proceed command never raises it, which is how listeners
            // can tell a cancel from a proceed.
            OnCancelEvt?.Invoke(this, EventArgs.Empty);
        }

        private void OnProgressDataCombine(object parameter)
        {
            Release();

            OverlayOnOverlayViewModel.Instance.CloseOverlay();
        }

        private void Release()
        {
            pictureBox.Stop();

            OverlayOnThirdOverlayViewModel.Instance.OnDisplayed -= OnOverlayDisplayed;
            OverlayOnThirdOverlayViewModel.Instance.OnClosed -= OnOverlayClosed;

            AnimationContent = null;

            // After this, formsHost is null, so Release ends this instance's use of the animation.
            // The handlers that touch formsHost were already unsubscribed above.
            formsHost.Dispose();
            formsHost = null;
        }

        private void OnOverlayDisplayed(object sender, EventArgs e)
        {
            formsHost.Visibility = Visibility.Hidden;
        }

        private void OnOverlayClosed(object sender, EventArgs e)
        {
            formsHost.Visibility = Visibility.Visible;
        }

        private void PlayAnimation()
        {
            // The GIF is loaded from a relative application resource URI on every pass, and the
            // host is reassigned as the displayed content.
            pictureBox.SetImage(new Uri(@"/Resources/Images/DatacombineTutorialGif.gif", UriKind.Relative), 30.0);
            AnimationContent = formsHost;
        }
    }
}
