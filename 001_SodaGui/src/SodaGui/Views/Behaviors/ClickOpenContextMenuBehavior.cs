/*
 * Opens an element's ContextMenu on a left click as well as on the usual right click. Turning
 * IsContextMenuEnabled on subscribes OnClick to a Button's Click event, or OnMouseLeftButtonDown
 * to MouseLeftButtonDown for any other FrameworkElement. Both handlers check the flag again, point
 * the menu's PlacementTarget at the clicked element and open the menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SodaGui.Views.Behaviors
{
    /// <summary>
    /// クリックでコンテキストメニューを表示させるための設定クラス
    /// </summary>
    public class ClickOpenContextMenuBehavior
    {
        /// <summary>
        /// コンテキストメニュー表示を有効にするかどうかのbool値
        /// </summary>
        public static readonly DependencyProperty IsContextMenuEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsContextMenuEnabled",
                typeof(bool),
                typeof(ClickOpenContextMenuBehavior),
                new PropertyMetadata(false, OnIsContextMenuEnabledPropertyChanged));

        /// <summary>
        /// ClickOpenContextMenuBehavior.IsContextMenuEnabledプロパティを取得する
        /// </summary>
        /// <param name="obj">取得対象</param>
        public static bool GetIsContextMenuEnabled(DependencyObject obj) => (bool)obj.GetValue(IsContextMenuEnabledProperty);

        /// <summary>
        /// ClickOpenContextMenuBehavior.IsContextMenuEnabledプロパティを設定する
        /// </summary>
        /// <param name="obj">設定対象</param>
        /// <param name="value">設定する値</param>
        public static void SetIsContextMenuEnabled(DependencyObject obj, bool value) => obj.SetValue(IsContextMenuEnabledProperty, value);

        /// <summary>
        /// The Button test comes first because a Button is also a FrameworkElement. Click is used
        /// for buttons because ButtonBase marks MouseLeftButtonDown as handled, so a plain
        /// subscription to that event would not fire. Each branch unsubscribes before subscribing,
        /// so repeated true values leave one handler and false removes it.
        /// </summary>
        private static void OnIsContextMenuEnabledPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var isActivate = (bool)args.NewValue;

            if (obj is Button)
            {
                var button = obj as Button;
                button.Click -= OnClick;
                if (isActivate)
                {
                    button.Click += OnClick;
                }
            }
            else if (obj is FrameworkElement)
            {
                var frameworkElement = obj as FrameworkElement;
                frameworkElement.MouseLeftButtonDown -= OnMouseLeftButtonDown;
                if (isActivate)
                {
                    frameworkElement.MouseLeftButtonDown += OnMouseLeftButtonDown;
                }
            }
        }

        private static void OnClick(object sender, RoutedEventArgs e)
        {
            // Elements without a ContextMenu are left alone and the click keeps routing. Otherwise
            // the menu is positioned relative to the element, and Handled stops the event from
            // reaching parent elements.
            if (GetIsContextMenuEnabled(sender as DependencyObject))
            {
                var frameworkElement = sender as FrameworkElement;
                if (frameworkElement != null && frameworkElement.ContextMenu != null)
                {
                    frameworkElement.ContextMenu.PlacementTarget = frameworkElement;
                    frameworkElement.ContextMenu.IsOpen = true;
                    e.Handled = true;
                }
            }
        }

        private static void OnMouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            // Takes the same steps as OnClick for elements that are not buttons; the flag reads
            // false on any element where it was never set, because its default is false.
            if (GetIsContextMenuEnabled(sender as DependencyObject))
            {
                var frameworkElement = sender as FrameworkElement;
                if (frameworkElement != null && frameworkElement.ContextMenu != null)
                {
                    frameworkElement.ContextMenu.PlacementTarget = frameworkElement;
                    frameworkElement.ContextMenu.IsOpen = true;
                    args.Handled = true;
                }
            }
        }
    }
}
