using System.Windows.Controls;

using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// DatasetResultStepTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DatasetResultStepTabView : UserControl, IScrollable
    {
        public DatasetResultStepTabView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 指定した縦位置までスクロールします。
        /// </summary>
        /// <param name="param">縦方向のオフセット</param>
        public void ScrollToContent(object param)
        {
            if (param is double offset)
            {
                scrollViewer.ScrollToVerticalOffset(offset);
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
