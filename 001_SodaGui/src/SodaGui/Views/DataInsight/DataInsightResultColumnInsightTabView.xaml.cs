using System.Windows.Controls;
using System.Windows.Media;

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
            // ContentScrollBehavior と同じく、内容の位置 (一覧の中でのオフセット) までスクロールする
            if (param is int index && contents.ItemContainerGenerator.ContainerFromIndex(index) is Visual content)
            {
                scrollViewer.ScrollToVerticalOffset(VisualTreeHelper.GetOffset(content).Y);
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
