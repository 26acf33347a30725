using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TutorialView.xaml の相互作用ロジック
    /// </summary>
    public partial class TutorialView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TutorialView()
        {
            InitializeComponent();
        }
    }
}
