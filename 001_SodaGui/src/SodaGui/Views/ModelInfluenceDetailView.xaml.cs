using System.Windows;
using System.Windows.Controls;

using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelInfluenceDetailView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelInfluenceDetailView : UserControl, IScrollable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelInfluenceDetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 指定要素までスクロールする
        /// </summary>
        /// <param name="param">スクロール先の要素名</param>
        public void ScrollToContent(object param)
        {
            var name = param as string;
            if (!string.IsNullOrEmpty(name))
            {
                (FindName(name) as FrameworkElement)?.BringIntoView();
            }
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
