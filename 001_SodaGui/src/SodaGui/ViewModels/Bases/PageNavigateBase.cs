/*
 * Shared page navigation for view models hosted in a Frame. NavigatePageExecute binds a view to
 * its view model, subscribes that view model's OnLoadCompleted to the frame's LoadCompleted event
 * and navigates with optional data. When loading finishes, the handler unsubscribes itself, clears
 * the back stack and hands the navigation data to UpdateLoadCompletedParametor, which derived
 * classes override.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace SodaGui.ViewModels.Bases {
    /// <summary>　■/■/■ 共通画面遷移処理クラス　■/■/■　</summary>
    public class PageNavigateBase : SharedPropertyBase {
        public PageNavigateBase(Frame frame) {
            this.RootFrame = frame;
        }

        /// <summary>ページフレーム</summary>
        public Frame RootFrame { get; private set; }

        public PageNavigateBase ViewModel { get; private set; }

        /// <summary>
        /// 画面遷移
        /// </summary>
        /// <param name="naviEvent">遷移先の画面に渡すイベントの文字列</param>
        /// <returns>前画面に戻る場合はfalse 以外はtrue</returns>
        public virtual bool NavigatPage(string naviEvent = "", object data = null) {
            return false;
        }

        public virtual void OnLoadCompleted(object sender, NavigationEventArgs e) {
            if (this.RootFrame != null) {
                // Unsubscribing makes the handler added in NavigatePageExecute fire once per
                // navigation.
                this.RootFrame.NavigationService.LoadCompleted -= this.OnLoadCompleted;

                RemoveAllBackEntrys(this.RootFrame.NavigationService);
            }
            // ExtraData is the data object given to Navigate in NavigatePageExecute.
            this.UpdateLoadCompletedParametor(e.ExtraData);
        }

        public virtual void UpdateLoadCompletedParametor(object parametor) { }

        public void Close() {
        }

        /// <summary>
        /// 各 ViewModel が ウィンドウが閉じられるときに呼ばれる。
        /// コンテンツの破棄を行う。
        /// </summary>
        /// <param name="confirmed_shutdown">アプリが終了する意思決定された場合はtrue,他の要因で終了する場合はfalse</param>
        public virtual void OnClosing(bool confirmed_shutdown) {
        }

        protected void NavigatePageExecute(FrameworkElement v, PageNavigateBase vm = null, object data = null) {
            if (v == null) { return; }

            this.Bind(v, vm);
            if (vm != null && this.RootFrame != null) { this.RootFrame.NavigationService.LoadCompleted += vm.OnLoadCompleted; }

            // With KeepAlive false, the navigation journal does not keep this page instance alive.
            if (v is Page page) { page.KeepAlive = false; }

            this.ViewModel = vm;
            this.RootFrame.Navigate(v, data);
        }

        protected void RemoveAllBackEntrys(NavigationService navi) {
            if (navi == null) { return; }
            // Removes entries one by one until none remain, so the user cannot navigate back.
            while (navi.CanGoBack) {
                navi.RemoveBackEntry();
            }
        }
    }
}
