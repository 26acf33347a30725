using System.Windows.Controls;

using SodaGui.Views.Controls;

namespace SodaGui.Views.DataInsight
{
    /// <summary>
    /// DataInsightResultSummaryTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightResultSummaryTabView : UserControl, IScrollable
    {
        public DataInsightResultSummaryTabView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 内容へのスクロール (呼ぶ所は無い。IScrollable で呼ばれるのは ResetScroll)
        /// </summary>
        /// <param name="param">スクロール情報</param>
        public void ScrollToContent(object param)
        {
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
