/*
 * Holds the state of one overlay layer: the view shown, its placement, size limits, border and
 * background visibility, and whether a background click closes it. ShowOverlay sets the view's
 * DataContext and applies every placement value through Display, then makes the layer visible and
 * raises OnDisplayed. CloseOverlay hides the layer and resets the cancel and size state, then
 * raises OnClosed and runs the one-shot CloseDelegete. A background click goes through CancelCmd
 * to OnCancel, which closes the layer and then runs the cancel delegate given to ShowOverlay.
 */
using System;
using System.Windows;
using System.Windows.Input;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// メイン画面に重ねて表示するオーバーレイ層の基底クラス。
    /// 表示中のView（DataContextにViewModelを設定済み）と配置・表示状態を保持し、MainWindowの各層がこれにバインドする。
    /// </summary>
    public abstract class OverlayViewModelBase : BindableBase
    {
        private FrameworkElement overlayContent;
        /// <summary>
        /// Layers start hidden; GetIsDispOverlay reads this value through OverlayVisibility.
        /// </summary>
        private Visibility overlayVisibility = Visibility.Collapsed;
        private VerticalAlignment overlayVerticalAlignment = VerticalAlignment.Center;
        private HorizontalAlignment overlayHorizontalAlignment = HorizontalAlignment.Center;
        private Thickness overlayMargin;
        private bool isCancelable;
        private Visibility windowBorderVisibility = Visibility.Visible;
        private Visibility backgroundVisibility = Visibility.Visible;
        private bool isLaunching;
        /// <summary>
        /// Positive infinity means no size limit. UpdateMaxSize narrows it, and CloseOverlay resets
        /// it to this value.
        /// </summary>
        private double overlayMaxWidth = double.PositiveInfinity;
        private double overlayMaxHeight = double.PositiveInfinity;
        /// <summary>
        /// Display replaces it on each show and CloseOverlay clears it. It runs only after a
        /// background-click close, never after CloseOverlay alone.
        /// </summary>
        private Action cancelDelegate;

        protected OverlayViewModelBase()
        {
            // CanExecute follows IsCancelable, and OnCancel checks the flag again before acting.
            this.CancelCmd = new SimpleCommand(this.OnCancel, p => this.IsCancelable);
        }

        /// <summary>
        /// オーバーレイを閉じたときに一度だけ呼ばれる処理（閉じた後にクリアされる）
        /// </summary>
        public Action CloseDelegete { get; set; }

        /// <summary>
        /// オーバーレイが表示されたときのイベント
        /// </summary>
        public event EventHandler OnDisplayed;

        /// <summary>
        /// オーバーレイが閉じられたときのイベント
        /// </summary>
        public event EventHandler OnClosed;

        /// <summary>
        /// 表示中のView（閉じた後も最後に表示したViewを保持する）
        /// </summary>
        public FrameworkElement OverlayContent
        {
            get => this.overlayContent;
            private set => this.SetProperty(ref this.overlayContent, value);
        }

        /// <summary>
        /// オーバーレイ層の表示状態
        /// </summary>
        public Visibility OverlayVisibility
        {
            get => this.overlayVisibility;
            private set => this.SetProperty(ref this.overlayVisibility, value);
        }

        /// <summary>
        /// 表示中Viewの垂直方向位置
        /// </summary>
        public VerticalAlignment OverlayVerticalAlignment
        {
            get => this.overlayVerticalAlignment;
            private set => this.SetProperty(ref this.overlayVerticalAlignment, value);
        }

        /// <summary>
        /// 表示中Viewの水平方向位置
        /// </summary>
        public HorizontalAlignment OverlayHorizontalAlignment
        {
            get => this.overlayHorizontalAlignment;
            private set => this.SetProperty(ref this.overlayHorizontalAlignment, value);
        }

        /// <summary>
        /// 表示中Viewの余白
        /// </summary>
        public Thickness OverlayMargin
        {
            get => this.overlayMargin;
            private set => this.SetProperty(ref this.overlayMargin, value);
        }

        /// <summary>
        /// 背景のクリックで閉じられるかどうか
        /// </summary>
        public bool IsCancelable
        {
            get => this.isCancelable;
            private set => this.SetProperty(ref this.isCancelable, value);
        }

        /// <summary>
        /// 表示中Viewの枠（インアプリヘルプボタンを含む）の表示状態
        /// </summary>
        public Visibility WindowBorderVisibility
        {
            get => this.windowBorderVisibility;
            private set => this.SetProperty(ref this.windowBorderVisibility, value);
        }

        /// <summary>
        /// 背景（メイン画面を覆う半透明の層）の表示状態
        /// </summary>
        public Visibility BackgroundVisibility
        {
            get => this.backgroundVisibility;
            private set => this.SetProperty(ref this.backgroundVisibility, value);
        }

        /// <summary>
        /// 表示中Viewを起動時のアニメーション（フェードイン）で表示するかどうか
        /// </summary>
        public bool IsLaunching
        {
            get => this.isLaunching;
            private set => this.SetProperty(ref this.isLaunching, value);
        }

        /// <summary>
        /// 表示中Viewの最大幅
        /// </summary>
        public double OverlayMaxWidth
        {
            get => this.overlayMaxWidth;
            private set => this.SetProperty(ref this.overlayMaxWidth, value);
        }

        /// <summary>
        /// 表示中Viewの最大高さ
        /// </summary>
        public double OverlayMaxHeight
        {
            get => this.overlayMaxHeight;
            private set => this.SetProperty(ref this.overlayMaxHeight, value);
        }

        /// <summary>
        /// 背景クリック時のコマンド（IsCancelableのときオーバーレイを閉じる）
        /// </summary>
        public ICommand CancelCmd { get; private set; }

        /// <summary>
        /// オーバーレイを表示する
        /// </summary>
        /// <param name="view">表示するView</param>
        /// <param name="viewModel">ViewのDataContextにするViewModel</param>
        /// <param name="verticalAlignment">垂直方向位置</param>
        /// <param name="horizontalAlignment">水平方向位置</param>
        /// <param name="cancelDelegate">背景クリックで閉じたときに呼ぶ処理</param>
        /// <param name="cancelable">背景クリックで閉じられるかどうか</param>
        /// <param name="showWindowBorder">Viewの枠（インアプリヘルプボタンを含む）の表示状態</param>
        /// <param name="isModal">モーダル表示（背景クリックでは閉じず、View自身のボタンで閉じる）</param>
        /// <param name="isCloseWithTouch">背景のクリック（タッチ）で閉じられるかどうか</param>
        /// <param name="isVisibledBackground">背景（メイン画面を覆う半透明の層）を表示するかどうか</param>
        /// <param name="visibility">Viewの枠（インアプリヘルプボタンを含む）の表示状態（指定したときは showWindowBorder に代わる）</param>
        /// <param name="showLaunching">Viewを起動時のアニメーション（フェードイン）で表示するかどうか</param>
        public void ShowOverlay(FrameworkElement view, object viewModel,
            VerticalAlignment verticalAlignment = VerticalAlignment.Center, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
            Action cancelDelegate = null, bool cancelable = false, Visibility showWindowBorder = Visibility.Visible,
            bool isModal = false, bool isCloseWithTouch = false, bool isVisibledBackground = true, Visibility? visibility = null,
            bool showLaunching = false)
        {
            // Only this overload sets IsLaunching. The margin overload keeps the current value,
            // which CloseOverlay resets to false.
            this.IsLaunching = showLaunching;
            // A background click closes the layer when cancelable or isCloseWithTouch is true and
            // isModal is false. For example, cancelable false, isCloseWithTouch true and isModal
            // false gives true, but isModal true gives false whatever the others are. A given
            // visibility wins over showWindowBorder, and the margin is always zero here.
            this.Display(view, viewModel, verticalAlignment, horizontalAlignment, default(Thickness), cancelDelegate,
                (cancelable || isCloseWithTouch) && !isModal, visibility ?? showWindowBorder, isVisibledBackground);
        }

        /// <summary>
        /// 余白を指定してオーバーレイを表示する
        /// </summary>
        /// <param name="overlayView">表示するView</param>
        /// <param name="overlayViewModel">ViewのDataContextにするViewModel</param>
        /// <param name="vAlignment">垂直方向位置</param>
        /// <param name="hAlignment">水平方向位置</param>
        /// <param name="overlayMargin">Viewの余白（nullは余白なし）</param>
        /// <param name="overlayVisibility">Viewの枠（インアプリヘルプボタンを含む）の表示状態</param>
        public void ShowOverlay(FrameworkElement overlayView, object overlayViewModel,
            VerticalAlignment vAlignment, HorizontalAlignment hAlignment, Thickness? overlayMargin, Visibility overlayVisibility)
        {
            // This overload never allows a background-click close, takes no cancel delegate and
            // always shows the background. A null margin becomes zero on all sides.
            this.Display(overlayView, overlayViewModel, vAlignment, hAlignment, overlayMargin ?? default(Thickness), null, false, overlayVisibility, true);
        }

        /// <summary>
        /// オーバーレイを閉じる（非表示にする）。閉じた後で OnClosed と CloseDelegete を呼ぶ。
        /// </summary>
        public void CloseOverlay()
        {
            // Closing a hidden layer does nothing, so OnClosed and CloseDelegete do not run twice.
            if (!this.GetIsDispOverlay())
            {
                return;
            }
            // The delegate is copied and cleared before anything is raised, so it runs once. A
            // handler that sets a new CloseDelegete or reopens the layer keeps its own settings.
            Action closed = this.CloseDelegete;
            this.CloseDelegete = null;
            this.cancelDelegate = null;

            // Content, alignment, margin, border and background settings are left as they were;
            // the next Display overwrites them.
            this.OverlayVisibility = Visibility.Collapsed;
            this.IsCancelable = false;
            this.IsLaunching = false;
            this.OverlayMaxWidth = double.PositiveInfinity;
            this.OverlayMaxHeight = double.PositiveInfinity;

            // OnClosed runs before the one-shot delegate.
            this.OnClosed?.Invoke(this, EventArgs.Empty);
            closed?.Invoke();
        }

        /// <summary>
        /// オーバーレイを表示中かどうか
        /// </summary>
        public bool GetIsDispOverlay()
        {
            // Only Visible counts as shown; this class sets only Visible or Collapsed.
            return this.OverlayVisibility == Visibility.Visible;
        }

        /// <summary>
        /// 表示するViewの最大サイズを更新する
        /// </summary>
        /// <param name="width">最大幅</param>
        /// <param name="height">最大高さ</param>
        public void UpdateMaxSize(double width, double height)
        {
            // The new limits apply to the current view, and CloseOverlay puts both back to no
            // limit.
            this.OverlayMaxWidth = width;
            this.OverlayMaxHeight = height;
        }

        private void Display(FrameworkElement view, object viewModel, VerticalAlignment vAlignment, HorizontalAlignment hAlignment,
            Thickness margin, Action handle, bool cancelable, Visibility borderVisibility, bool isVisibledBackground)
        {
            // A null view is accepted and shown as empty content. DataContext is set before the
            // view becomes OverlayContent, so its bindings see the view model from the start.
            if (view != null)
            {
                view.DataContext = viewModel;
            }
            // Showing again while already visible overwrites every setting without closing first.
            // In that case OnClosed does not run and a pending CloseDelegete stays set.
            this.cancelDelegate = handle;
            this.OverlayVerticalAlignment = vAlignment;
            this.OverlayHorizontalAlignment = hAlignment;
            this.OverlayMargin = margin;
            this.IsCancelable = cancelable;
            this.WindowBorderVisibility = borderVisibility;
            this.BackgroundVisibility = isVisibledBackground ? Visibility.Visible : Visibility.Collapsed;
            this.OverlayContent = view;
            // Visibility changes last, after content and layout are in place, and OnDisplayed
            // follows it.
            this.OverlayVisibility = Visibility.Visible;

            this.OnDisplayed?.Invoke(this, EventArgs.Empty);
        }

        private void OnCancel(object parameter)
        {
            // The flag is checked again because a command can be executed without consulting
            // CanExecute.
            if (!this.IsCancelable)
            {
                return;
            }
            // The delegate is copied before CloseOverlay clears it, so the cancel delegate runs
            // after OnClosed and CloseDelegete.
            Action cancel = this.cancelDelegate;
            this.CloseOverlay();
            cancel?.Invoke();
        }
    }
}
