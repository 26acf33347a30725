/*
 * An attached property that, when true, marks each unhandled PreviewMouseWheel on the element as
 * handled and raises the same delta again as a MouseWheel event on its logical parent. This keeps
 * an inner control from consuming wheel input. Setting the property back to false detaches the
 * handler.
 */
using System.Windows;
using System.Windows.Input;

namespace SodaGui.Views.Behaviors
{
    /// <summary>
    /// マウスホイールイベントを親要素に渡す添付ビヘイビア
    /// </summary>
    public class PassMouseWheelBehavior
    {
        /// <summary>
        /// Defaults to false. The change callback is what subscribes or unsubscribes the wheel
        /// handler.
        /// </summary>
        public static readonly DependencyProperty IsPassMouseWheelEventProperty =
            DependencyProperty.RegisterAttached("IsPassMouseWheelEvent", typeof(bool), typeof(PassMouseWheelBehavior), new PropertyMetadata(false, OnIsPassMouseWheelEventPropertyChanged));

        /// <summary>
        /// IsPassMouseWheelEvent 取得関数
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetIsPassMouseWheelEvent(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsPassMouseWheelEventProperty);
        }

        /// <summary>
        /// IsPassMouseWheelEvent 設定関数
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetIsPassMouseWheelEvent(DependencyObject obj, bool value)
        {
            obj.SetValue(IsPassMouseWheelEventProperty, value);
        }

        /// <summary>
        /// IsPassMouseWheelEvent 値変化ハンドラ
        /// </summary>
        /// <param name="obj">対象要素</param>
        /// <param name="args">eventArgs</param>
        private static void OnIsPassMouseWheelEventPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // 親Windowにマウスホイールイベントをパスする
            bool value = (bool)args.NewValue;

            var uiElement = obj as UIElement;
            if (uiElement != null)
            {
                // 値を変える時に外して再度監視
                uiElement.PreviewMouseWheel -= OnPreviewMouseWheel;

                if (value == true)
                {
                    uiElement.PreviewMouseWheel += OnPreviewMouseWheel;
                }
            }
        }

        /// <summary>
        /// イベントレシーバー
        /// </summary>
        /// <param name="sender">イベントの送信者</param>
        /// <param name="e">MouseWheelEventArgs</param>
        private static void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Events already handled elsewhere are left alone and are not forwarded.
            if (!e.Handled)
            {
                e.Handled = true;

                // A new args object is needed because the original is now handled. Its RoutedEvent
                // must be set before RaiseEvent, and Source points back at the sender.
                var mouseWheelArgsBack = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                mouseWheelArgsBack.RoutedEvent = UIElement.MouseWheelEvent;
                mouseWheelArgsBack.Source = sender;

                UIElement parent = null;
                var element = sender as FrameworkElement;
                if (element != null)
                {
                    // Uses the logical Parent only. When it is null, the wheel event has already
                    // been marked handled and nothing is raised, so the input is dropped.
                    parent = element.Parent as UIElement;
                }

                if (parent != null)
                {
                    // MouseWheelEventを親に受けわたす
                    parent.RaiseEvent(mouseWheelArgsBack);
                }
            }
        }
    }
}
