using System.Windows;
using System.Windows.Controls;

using SodaGui.Views.Controls;

namespace SodaGui.Views.DataInsight
{
    /// <summary>
    /// DataInsightResultColumnInsightTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightResultColumnInsightTabView : UserControl, IScrollable
    {
        public DataInsightResultColumnInsightTabView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 指定した番号のコンテンツが先頭に来るようにスクロールします。
        /// </summary>
        /// <param name="param">ページ内のコンテンツ番号</param>
        public void ScrollToContent(object param)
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

        /// <summary>
        /// スクロール位置を先頭に戻します。
        /// </summary>
        public void ResetScroll()
        {
            scrollViewer.ScrollToHome();
        }
    }
}
