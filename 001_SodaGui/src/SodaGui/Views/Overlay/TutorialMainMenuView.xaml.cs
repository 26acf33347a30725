using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TutorialMainMenuView.xaml の相互作用ロジック
    /// </summary>
    public partial class TutorialMainMenuView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TutorialMainMenuView()
        {
            InitializeComponent();
        }
    }
}
