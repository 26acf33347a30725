using System.Windows.Controls;

using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelSettingDetailView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelSettingDetailView : UserControl, IScrollable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelSettingDetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 内容へのスクロール (呼ぶ所は無い。IScrollable で呼ばれるのは ResetScroll、目次からのスクロールは ContentScrollBehavior)
        /// </summary>
        /// <param name="param">スクロール情報</param>
        public void ScrollToContent(object param)
        {
        }

        /// <summary>
        /// スクロール位置を先頭に戻す
        /// </summary>
        public void ResetScroll()
        {
            scrollViewer.ScrollToHome();
        }
    }
}
