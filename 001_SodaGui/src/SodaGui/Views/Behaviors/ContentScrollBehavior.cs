/*
 * Makes the attached element act as a jump link: releasing the left button on it scrolls
 * TargetScrollViewerProperty to TargetContent's vertical offset within that element's visual
 * parent. When the element is a TextBlock, it also gets hover and press background colors from the
 * shared static resources. Event handlers are wired in Loaded rather than in OnAttached. Unloaded
 * calls OnDetaching to remove them, so loading the element again after an unload does not stack a
 * second set of handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

using SodaGui.Models;
using SodaGui.Utility;

namespace SodaGui.Views.Behaviors
{
    /// <summary>
    /// ContentScrollBehaviorクラス
    /// </summary>
    public class ContentScrollBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// ScrollViewer属性
        /// </summary>
        public static readonly DependencyProperty TargetScrollViewerPropertyProperty =
            DependencyProperty.Register(
                "TargetScrollViewerProperty",
                typeof(ScrollViewer),
                typeof(ContentScrollBehavior),
                new PropertyMetadata(null));

        /// <summary>
        /// FrameworkElementのプロパティ（Content専用（違うFrameworkElementのスクロールを管理するホルダ的役割だから））
        /// </summary>
        public static readonly DependencyProperty TargetContentProperty =
            DependencyProperty.Register(
                "TargetContent",
                typeof(FrameworkElement),
                typeof(ContentScrollBehavior),
                new PropertyMetadata(null));

        /// <summary>
        /// スクロールバーを上下に動かすViewerを取得する
        /// </summary>
        public ScrollViewer TargetScrollViewerProperty
        {
            // These are ordinary (non-attached) dependency properties of the behavior, so they can
            // be bound in XAML. Both must be set before the first click, because the click handler
            // dereferences them without a null check.
            get => (ScrollViewer)GetValue(TargetScrollViewerPropertyProperty);
            set => SetValue(TargetScrollViewerPropertyProperty, value);
        }

        /// <summary>
        /// スクロールして表示するコンテンツ
        /// </summary>
        public FrameworkElement TargetContent
        {
            get => (FrameworkElement)GetValue(TargetContentProperty);
            set => SetValue(TargetContentProperty, value);
        }

        #region ** Protcted methos

        /// <summary>
        /// Behaviourを付与するオブジェクト追加完了時のイベント
        /// </summary>
        protected override void OnAttached()
        {
            // ロード時イベント
            AssociatedObject.Loaded += AssociatedObject_Loaded;

            // Only Loaded is subscribed here; the remaining handlers wait until the element has
            // loaded.
            base.OnAttached();
        }

        /// <summary>
        /// Behaviourを付与するオブジェクト削除時のイベント
        /// </summary>
        protected override void OnDetaching()
        {
            // アンロード時イベント
            AssociatedObject.MouseLeftButtonUp -= AssociatedObject_MouseLeftButtonDown;
            // Together with the line above, this undoes each subscription made in
            // AssociatedObject_Loaded; removing a handler that was never added has no effect.
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            AssociatedObject.MouseLeftButtonDown -= AssociatedObject_MouseDown;
            AssociatedObject.MouseEnter -= AssociatedObject_MouseEnter;
            AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;
            base.OnDetaching();
        }

        #endregion ** Protcted methos

        #region ** Private methos

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // IntelliSenceが効かなくなっていたので、Loadedイベント内で、追加する

            // マウス左クリック時イベント
            AssociatedObject.MouseLeftButtonUp += AssociatedObject_MouseLeftButtonDown;

            // アンロード時イベント
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;

            // マウスが押された時イベント
            AssociatedObject.MouseLeftButtonDown += AssociatedObject_MouseDown;

            // マウスが乗っかった時イベント
            AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;

            // マウスが出た時イベント
            AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;
        }

        /// <summary>
        /// The hover brush ColorBlack_5 is looked up on every enter, and the cast assumes that
        /// resource is a SolidColorBrush.
        /// </summary>
        private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
        {
            // マウスが乗っかった時
            if (AssociatedObject is TextBlock target)
            {
                // 背景色を変える（例：[ColorBlack_5]）
                var backgroudColor = (SolidColorBrush)StaticResourceManager.GetStaticResource(StaticResourceType.Color, "ColorBlack_5");
                target.Background = backgroudColor;
            }
        }

        private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
        {
            // マウスが外れた時
            if (AssociatedObject is TextBlock target)
            {
                // 背景色を透明に戻す
                target.Background = Brushes.Transparent;
            }
        }

        /// <summary>
        /// Pressing switches to the darker ColorBlack_20. Releasing the button
        /// (AssociatedObject_MouseLeftButtonDown, hooked to MouseLeftButtonUp) or leaving the
        /// element resets it to transparent.
        /// </summary>
        private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // マウスが押された時
            if (AssociatedObject is TextBlock target)
            {
                // 背景色を変える（例：[ColorBlack_20]）
                var backgroudColor = (SolidColorBrush)StaticResourceManager.GetStaticResource(StaticResourceType.Color, "ColorBlack_20");
                target.Background = backgroudColor;
            }
        }

        /// <summary>
        /// アンロード時のイベント
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // This drops only the event subscriptions; the behavior stays attached, and the next
            // Loaded subscribes again.
            OnDetaching();
        }

        /// <summary>
        /// マウスで押されたところに繊維の表示位置を変える
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // VisualTreeHelper.GetOffset gives TargetContent's offset from its own visual parent,
            // so the jump lands on it only when that parent's top lines up with the top of the
            // scrolled content; for example, a section 1200 units down its panel scrolls the
            // viewer to offset 1200.
            TargetScrollViewerProperty.ScrollToVerticalOffset(VisualTreeHelper.GetOffset(TargetContent).Y);

            // Resets the pressed color once the jump is done.
            if (AssociatedObject is TextBlock target)
            {
                // 背景色を透明に戻す
                target.Background = Brushes.Transparent;
            }
        }

        #endregion ** Private methos
    }
}
