using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// IntroductionView.xaml の相互作用ロジック
    /// </summary>
    public partial class IntroductionView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IntroductionView()
        {
            InitializeComponent();
        }
    }
}
