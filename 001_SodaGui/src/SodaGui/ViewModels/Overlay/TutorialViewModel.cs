/*
 * Hosts the tutorial overlay content and switches it between two screens: a document screen on
 * first boot, which can advance to the main menu, and the tutorial main menu otherwise. Each
 * switch creates a fresh view and view model, wires their close event to OnClose, resizes the
 * parent element and replaces Content. Closing hides the overlay, calls CloseDelegete and records
 * a tracking event.
 */
using System.Windows;
using SodaGui.Models;
using SodaGui.ViewModels.Bases;
using SodaGui.Views.Overlay;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// チュートリアル画面のViewModel
    /// </summary>
    public class TutorialViewModel : SharedPropertyBase
    {
        /// <summary>
        /// チュートリアル画面を閉じた際のイベントデリゲート
        /// </summary>
        public delegate void EventDelegae();

        /// <summary>
        /// チュートリアル画面を閉じた際のイベントデリゲート
        /// </summary>
        public EventDelegae CloseDelegete { get; set; }

        /// <summary>
        /// 初回起動。チュートリアル画面へ遷移する際のフラグ
        /// </summary>
        /// <param name="isFirstBoot">初回起動フラグ</param>
        /// <param name="parent">親要素</param>
        public TutorialViewModel(bool isFirstBoot, FrameworkElement parent, int tutorialTabIndex = 0)
        {
            // Must be assigned before either Show method runs, because both resize ParentContent
            // and skip the resizing when it is null.
            this.ParentContent = parent;
            if (isFirstBoot)
            {
                // 初回起動時
                this.ShowDocumentView();
            }
            else
            {
                // チュートリアル画面を選択したときに遷移
                this.ShowTutorialMainMenu(tutorialTabIndex);
            }
        }

        /// <summary>
        /// 親要素
        /// </summary>
        public FrameworkElement ParentContent { get; set; }

        /// <summary>
        /// 子要素（Content）
        /// </summary>
        private FrameworkElement content;
        /// <summary>
        /// 子要素
        /// </summary>
        public FrameworkElement Content
        {
            get
            {
                return this.content;
            }

            set
            {
                SetProperty(ref this.content, value);
            }
        }

        /// <summary>
        /// クローズボタンクリックイベント
        /// </summary>
        private void OnClose()
        {
            OverlayViewModel.Instance.CloseOverlay();
            // CloseDelegete runs only after the overlay has been closed. When it is null, only the
            // overlay close and the tracking call happen.
            this.CloseDelegete?.Invoke();

            // トラッキング開始
            LogSendManager.TrackEvent("CloseTutorial");
        }

        /// <summary>
        /// ドキュメント画面を表示
        /// </summary>
        private void ShowDocumentView()
        {
            // ドキュメント画面を表示
            DocumentView content = new DocumentView();
            DocumentViewModel viewModel = new DocumentViewModel();
            viewModel.CloseEvent += this.OnClose;
            // Advancing from the document screen calls ShowTutorialMainMenu with the index the
            // document view model supplies, which replaces this content with the main menu.
            viewModel.ToNextEvent += ShowTutorialMainMenu;
            if (this.ParentContent != null)
            {
                // The document screen limits the parent to 842 by 542; the main menu later widens
                // it to 1712 by 944.
                this.ParentContent.MaxHeight = 542;
                this.ParentContent.MaxWidth = 842;
            }

            content.DataContext = viewModel;
            this.Content = content;
        }

        /// <summary>
        /// チュートリアルメインメニュー画面を表示
        /// </summary>
        /// <param name="tutorialTabIndex">チュートリアルタブインデックス</param>
        private void ShowTutorialMainMenu(int tutorialTabIndex)
        {
            // トラッキング開始
            LogSendManager.TrackEvent("ShowTutorialMainMenu");

            // チュートリアルメインメニュー画面を表示
            TutorialMainMenuView tutorial = new TutorialMainMenuView();
            TutorialMainMenuViewModel viewModel = new TutorialMainMenuViewModel(tutorialTabIndex);
            viewModel.CloseEvent += this.OnClose;
            if (this.ParentContent != null)
            {
                this.ParentContent.MaxHeight = 944;
                this.ParentContent.MaxWidth = 1712;
                // The overlay's own maximum size is updated only on the main-menu path, and only
                // when a parent is present.
                OverlayViewModel.Instance.UpdateMaxSize(1712, 944);
            }
            
            tutorial.DataContext = viewModel;
            this.Content = tutorial;

            // トラッキング開始
            LogSendManager.TrackPageView("TutorialMainMenuView");
        }
    }
}
