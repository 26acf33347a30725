using System.Windows.Controls;
using System.Windows.Media;

namespace SodaGui.Views.Controls
{
    /// <summary>
    /// スクロール領域 (名前 scrollViewer) を持つ結果タブのビュー (IScrollable)。
    /// 先頭に戻す (ResetScroll) と、一覧 (名前 contents) の指定した番号の内容までのスクロール (ScrollToContent) を行う。
    /// </summary>
    public class ScrollableView : UserControl, IScrollable
    {
        /// <summary>
        /// 指定した番号のコンテンツが先頭に来るようにスクロールします。
        /// </summary>
        /// <param name="param">一覧の中のコンテンツ番号</param>
        public void ScrollToContent(object param)
        {
            // ContentScrollBehavior と同じく、内容の位置 (一覧の中でのオフセット) までスクロールする
            if (param is int index && (FindName("contents") as ItemsControl)?.ItemContainerGenerator.ContainerFromIndex(index) is Visual content)
            {
                (FindName("scrollViewer") as ScrollViewer)?.ScrollToVerticalOffset(VisualTreeHelper.GetOffset(content).Y);
            }
        }

        /// <summary>
        /// スクロール位置を先頭に戻します。
        /// </summary>
        public void ResetScroll()
        {
            (FindName("scrollViewer") as ScrollViewer)?.ScrollToHome();
        }
    }
}
