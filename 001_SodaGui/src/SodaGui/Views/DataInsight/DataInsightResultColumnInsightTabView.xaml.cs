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
            InsightContentScroller.ScrollToContent(scrollViewer, contents, param);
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
