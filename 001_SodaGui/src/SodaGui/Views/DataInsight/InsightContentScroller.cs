using System.Windows;
using System.Windows.Controls;

namespace SodaGui.Views.DataInsight
{
    /// <summary>
    /// インサイト結果タブのスクロール（3つのタブで共通）
    /// </summary>
    internal static class InsightContentScroller
    {
        /// <summary>
        /// 指定した番号のコンテンツが先頭に来るようにスクロールします。
        /// </summary>
        /// <param name="scrollViewer">タブのスクロール領域</param>
        /// <param name="contents">コンテンツの一覧</param>
        /// <param name="param">ページ内のコンテンツ番号</param>
        public static void ScrollToContent(ScrollViewer scrollViewer, ItemsControl contents, object param)
        {
            if (!(param is int index) || index < 0 || index >= contents.Items.Count)
            {
                return;
            }

            if (index == 0)
            {
                scrollViewer.ScrollToHome();
                return;
            }

            var container = contents.ItemContainerGenerator.ContainerFromIndex(index) as FrameworkElement;
            if (container != null)
            {
                var top = container.TransformToAncestor(scrollViewer).Transform(new Point(0, 0)).Y;
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + top);
            }
        }
    }
}
