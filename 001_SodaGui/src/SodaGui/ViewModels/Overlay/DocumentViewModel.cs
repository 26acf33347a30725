/*
 * Shows a four-page animated document overlay, playing one scene GIF per page in a Windows Forms
 * AnimationPictureBox hosted through a WindowsFormsHost. ContentPageIndex selects the page, from 0
 * to 3. It advances by one, wrapping around, when a GIF ends; the prev and next commands step it
 * back or forward. A MediaElement is also kept, and if its media fails, a fallback flag is set and
 * a one-shot 10-second timer advances the page. The close, next and tips commands each call
 * Release and then raise their own event, so a handler must be attached first, because those
 * events are invoked without a null check.
 */
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Views.Controls;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Threading;

namespace SodaGui.ViewModels.Overlay
{
    class DocumentViewModel: SharedPropertyBase
    {
        private FrameworkElement animationContent;

        MediaElement mediaElement;
        AnimationPictureBox pictureBox;
        WindowsFormsHost formsHost;
        /// <summary>
        /// This is non-null only between a media failure and the next tick or page change.
        /// </summary>
        DispatcherTimer fallbackTier;

        private int contentPageIndex;
        private bool isFallback;

        public DocumentViewModel()
        {
            CloseCmd = new SimpleCommand(OnClose);
            ManualCmd = new SimpleCommand(OnManual);
            NextCmd = new SimpleCommand(OnNext);
            TipsCmd = new SimpleCommand(OnTips);
            AnimationContentNextCmd = new SimpleCommand((o) => { NextAnimationPage(); });
            // An offset of 3 under modulo 4 moves back one page. For example, from page 0 it gives
            // (0+3)%4 = 3, and from page 2 it gives 5%4 = 1.
            AnimationContentPrevCmd = new SimpleCommand((o) => { NextAnimationPage(3); });

            mediaElement = new MediaElement();
            // Manual means playback starts and stops only through code calls.
            mediaElement.LoadedBehavior = MediaState.Manual;
            mediaElement.MediaEnded += (sender, e) =>
            {
                NextAnimationPage();
            };
            // The tick handler stops its timer and clears the field, so the timer fires once.
            // PlayAnimation also stops and clears any pending timer, so changing the page manually
            // cancels it.
            mediaElement.MediaFailed += (sender, e) =>
                {
                    IsFallback = true;

                    fallbackTier = new DispatcherTimer();
                    fallbackTier.Interval = TimeSpan.FromSeconds(10);
                    fallbackTier.Tick += (sender2, e2) =>
                    {
                        NextAnimationPage();
                        (sender2 as DispatcherTimer).Stop();
                        fallbackTier = null;
                    };
                    fallbackTier.Start();
                };

            pictureBox = new AnimationPictureBox();
            pictureBox.AnimationEnded += (sender, e) =>
            {
                NextAnimationPage();
            };
            pictureBox.Width = 400;
            pictureBox.Height = 140;

            formsHost = new WindowsFormsHost();
            formsHost.Child = pictureBox;

            // This subscribes to the second-level overlay, whose display would be covered by the
            // Forms host, so the host is hidden while that overlay shows. Release unsubscribes
            // both handlers.
            OverlayOnOverlayViewModel.Instance.OnDisplayed += OnOverlayDisplayed;
            OverlayOnOverlayViewModel.Instance.OnClosed += OnOverlayClosed;

            PlayAnimation();
        }

        public ICommand CloseCmd { get; private set; }

        public ICommand ManualCmd { get; private set; }

        public ICommand NextCmd { get; private set; }

        public ICommand TipsCmd { get; private set; }

        public ICommand AnimationContentPrevCmd { get; private set; }

        public ICommand AnimationContentNextCmd { get; private set; }

        public event Action CloseEvent;

        public event Action<int> ToNextEvent;

        public event Action ToTipsEvent;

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

        public int ContentPageIndex
        {
            get
            {
                return contentPageIndex;
            }
            set
            {
                SetProperty(ref contentPageIndex, value);
            }
        }

        public bool IsFallback
        {
            get
            {
                return isFallback;
            }
            set
            {
                SetProperty(ref isFallback, value);
            }
        }

        private void Release()
        {
            // The pending fallback timer is stopped first, so it cannot change the page after
            // release.
            fallbackTier?.Stop();

            mediaElement.Stop();
            pictureBox.Stop();

            OverlayOnOverlayViewModel.Instance.OnDisplayed -= OnOverlayDisplayed;
            OverlayOnOverlayViewModel.Instance.OnClosed -= OnOverlayClosed;

            AnimationContent = null;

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

        private void NextAnimationPage(int offset = 1)
        {
            // The modulo keeps the index between 0 and 3. For example, page 3 plus 1 wraps to page
            // 0.
            this.ContentPageIndex = (this.ContentPageIndex + offset) % 4;

            PlayAnimation();
        }

        private void PlayAnimation()
        {
            // Every page change clears the fallback state before the new animation is loaded.
            fallbackTier?.Stop();
            fallbackTier = null;
            IsFallback = false;

            // Each case stops the media element and loads that page's GIF into the Forms host. An
            // index outside 0 to 3, which is possible through the public setter, matches no case
            // and leaves the current content as it is.
            switch (this.ContentPageIndex)
            {
                case 0:
                {
                    mediaElement.Stop();

                    pictureBox.SetImage(new Uri(@"/Resources/Images/scene1_30.gif", UriKind.Relative), 30);
                    AnimationContent = formsHost;

                    break;
                }
                case 1:
                {
                    mediaElement.Stop();

                    pictureBox.SetImage(new Uri(@"/Resources/Images/scene2_30.gif", UriKind.Relative), 30);
                    AnimationContent = formsHost;

                    break;
                }
                case 2:
                {
                    mediaElement.Stop();

                    pictureBox.SetImage(new Uri(@"/Resources/Images/scene3_30.gif", UriKind.Relative), 30);
                    AnimationContent = formsHost;

                    break;
                }
                case 3:
                {
                    mediaElement.Stop();

                    pictureBox.SetImage(new Uri(@"/Resources/Images/scene4_30.gif", UriKind.Relative), 30);
                    AnimationContent = formsHost;

                    break;
                }
            }
        }

        private void OnClose(object parameter)
        {
            Release();

            CloseEvent.Invoke();
        }

        private void OnManual(object parameter)
        {
            // The HTML manual is opened from the local tutorial document folder. The event is
            // tracked only if Process.Start does not throw.
            string outerGudie = Path.Combine(FileUtility.GetTutorialDocPath(isIndexOuterSite: false), Resources.IDS_FileName_manualHtml);
            try
            {
                Process.Start(outerGudie);
                
                LogSendManager.TrackEvent("ManualOpen");
            }
            catch
            {
                // This uses the plain message box, not the overlay variant.
                MsgBoxPresenter.ShowMessageBox("IDS_ErrorMsg_FileOpenFailed", null, Resources.IDS_ErrorMsg_FileOpenFailed);

                return;
            }
        }

        private void OnNext(object parameter)
        {
            // Animation and subscriptions end before listeners switch to the next view.
            Release();

            ToNextEvent.Invoke(0);
        }

        private void OnTips(object parameter)
        {
            Release();

            ToTipsEvent.Invoke();
        }
    }
}
