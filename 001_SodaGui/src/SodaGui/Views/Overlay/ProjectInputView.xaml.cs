using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// ProjectInputView.xaml の相互作用ロジック
    /// </summary>
    public partial class ProjectInputView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProjectInputView()
        {
            InitializeComponent();
        }
    }
}
