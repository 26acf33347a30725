/*
 * Base class shared by the view models. Its constructor wires the common commands for settings,
 * tutorial, feedback and in-app help; each of those handlers logs an event and shows a new view
 * and view model on the OverlayViewModel.Instance overlay. NavigatPage maps an event name to a new
 * page and its view model, all built on the same RootFrame, and hands them to NavigatePageExecute.
 * IsSelectAndDelete keeps its value in the setting manager object, not in the view model.
 * Subclasses override CloseSetting and CloseSettingOverlayAll to react when the settings overlay
 * closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;
using SodaGui.ViewModels.Common;
using SodaGui.ViewModels.Overlay;
using SodaGui.Views;
using SodaGui.Views.Overlay;

namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// すべてのViewModelで共通使用するための基底プロパティ
    /// </summary>
    public class ViewModelBase : PageNavigateBase
    {
        /// <summary>
        /// Fetched from GetInstance when the instance is built. IsSelectAndDelete reads and writes
        /// through this object, so the value lives there and not in this view model.
        /// </summary>
        protected ObservableSettingManager observableSettingManager = ObservableSettingManager.GetInstance();

        public bool IsSelectAndDelete
        {
            get { return this.observableSettingManager.IsSelectAndDelete; }
            set
            {
                this.observableSettingManager.IsSelectAndDelete = value;
                // Notification is raised after the value is written, so bindings on this view
                // model re-read the stored value. Other view models that use the same manager get
                // no notification from this call.
                this.NotifyPropertyChanged(nameof(this.IsSelectAndDelete));
            }
        }

        public ViewModelBase(Frame frame) : base(frame)
        {
            // HomeCmd is a no-op here, so a button bound to it does nothing.
            HomeCmd = new SimpleCommand(p => { });
            SettingCmd = new SimpleCommand(OnSetting); // 環境設定ボタンはサイドバーでも設定
            ManualCmd = new SimpleCommand(OnTutorial); // チュートリアル動画ページを開くボタン
            FeedbackCmd = new SimpleCommand(OnFeedbackClick); // フィードバックの送信
            InAppHelpCmd = new SimpleCommand(this.OnInAppHelpCmd); // アプリ内の使い方ボタンはサイドバーでも押下可能
        }
        public ICommand HomeCmd { get; private set; }
        public ICommand SettingCmd { get; private set; }
        public ICommand ManualCmd { get; private set; }
        public ICommand FeedbackCmd { get; private set; }
        public ICommand InAppHelpCmd { get; private set; }



        /// <summary>
        /// EnvConfiguration ボタン動作
        /// </summary>
        private void OnSetting(object param)
        {
            LogSendManager.TrackEvent("SettingOpen");

            var overlayVM = OverlayViewModel.Instance;
            var settingView = new SettingView();
            var settingVM = new SettingViewModel();

            // CloseSetting goes on the new SettingViewModel. CloseSettingOverlayAll goes on the
            // shared OverlayViewModel.Instance. Each open adds one subscription to each of them.
            settingVM.CloseDelegete += this.CloseSetting;
            overlayVM.CloseDelegete += this.CloseSettingOverlayAll;

            overlayVM.ShowOverlay(settingView, settingVM, VerticalAlignment.Center, HorizontalAlignment.Center, null, true);
        }

        /// <summary>
        /// ContextMenuOverlayを表示し、オーバーレイに表示するViewModel上で閉じる時に実装
        /// </summary>
        public virtual void CloseSetting() { }

        /// <summary>
        /// ContextMenuOverlayを表示し、オーバーレイに表示するViewModel以外のオーバーレイを全て閉じる時に実装
        /// </summary>
        public virtual void CloseSettingOverlayAll() { }

        /// <summary>
        /// Unknown names, including the default empty string, return false and navigate nowhere.
        /// For example, "Setting" creates a SettingPage with a SettingPageModel on RootFrame and
        /// returns true.
        /// </summary>
        public override bool NavigatPage(string naviEvent = "", object data = null)
        {
            FrameworkElement page = null;
            PageNavigateBase vm = null;

            switch (naviEvent)
            {
                case "Load":
                    page = new StartLoadingPage();
                    vm = new StartLoadingPageViewModel(this.RootFrame);
                    break;

                case "Setting":
                    page = new SettingPage();
                    vm = new SettingPageModel(this.RootFrame);
                    break;

                case "ModelResult":
                    {
                        page = new ModelSettingPage();
                        var model = new ModelSettingPageModel(this.RootFrame);
                        // Only this case hooks the page's Loaded event, so the model's OnLoaded
                        // runs when WPF loads the page, not when the model is constructed.
                        page.Loaded += model.OnLoaded;
                        vm = model;
                        break;
                    }

                default:
                    return false;
            }

            // data is passed through unchanged to NavigatePageExecute together with the chosen
            // page and view model.
            this.NavigatePageExecute(page, vm, data);
            return true;
        }

        /// <summary>
        /// The three resource helpers differ only in the StaticResourceType they pass. The result
        /// comes back as object, so the caller must cast it.
        /// </summary>
        protected object GetStaticColorResource(string key)
        {
            return StaticResourceManager.GetStaticResource(
                StaticResourceType.Color,
                key);
        }

        protected object GetStaticNumberResource(string key)
        {
            return StaticResourceManager.GetStaticResource(
                StaticResourceType.Number,
                key);
        }

        protected object GetStaticImageResource(string key)
        {
            return StaticResourceManager.GetStaticResource(
                StaticResourceType.Image,
                key);
        }


        /// <summary>
        /// FreeBack ボタン動作
        /// </summary>
        private void OnFeedbackClick(object parameter)
        {
            LogSendManager.TrackEvent("FeedbackOpen");

            var overlayVM = OverlayViewModel.Instance;
            var view = new SendFeedbackView();
            var vm = new SendFeedbackViewModel();
            // When the feedback overlay closes, in-app help is shown again for this view model.
            vm.CloseDelegete += () =>
            {
                InAppHelpPresenter.ShowInAppHelp(this);
            };

            overlayVM.ShowOverlay(view, vm, VerticalAlignment.Center, HorizontalAlignment.Center, null, true);
        }

        /// <summary>
        /// チュートリアル動画
        /// </summary>
        private void OnTutorial(object param)
        {
            LogSendManager.TrackEvent("TutorialOpen");

            OverlayViewModel overlayVM = OverlayViewModel.Instance;
            TutorialView view = new TutorialView();
            // top defaults to 0. A string parameter such as "120" gives 120. A non-numeric string
            // also leaves 0, because TryParse writes 0 on failure, and a parameter that is not a
            // string skips parsing entirely.
            int top = 0;

            if (param is string)
            {
                int.TryParse(param as string, out top);
            }

            TutorialViewModel vm = new TutorialViewModel(false, view, top);
            // While the tutorial is open, help is shown for the tutorial view model by the call
            // after ShowOverlay. This handler switches help back to this view model once the
            // tutorial closes.
            vm.CloseDelegete += () =>
            {
                InAppHelpPresenter.ShowInAppHelp(this);
            };

            // The tutorial stretches over the whole overlay both ways, unlike the settings and
            // feedback overlays, which are centred.
            overlayVM.ShowOverlay(view, vm, VerticalAlignment.Stretch, HorizontalAlignment.Stretch, null, true);

            // チュートリアルを開いた後はアプリ内の使い方を表示する仕様
            InAppHelpPresenter.ShowInAppHelp(vm);
        }


        /// <summary>
        /// アプリ内の使い方ボタン押下時
        /// </summary>
        /// <param name="parameter"></param>
        private void OnInAppHelpCmd(object parameter)
        {
            // The cursor position at the moment of the click is passed on to ShowInAppHelp,
            // together with the true flag.
            var cursorPoint = CursorUtility.GetCursorPos();

            InAppHelpPresenter.ShowInAppHelp(this, true, cursorPoint);
        }

    }
}
