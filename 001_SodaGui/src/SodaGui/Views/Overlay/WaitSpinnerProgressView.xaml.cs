using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// WaitSpinnerProgressView.xaml の相互作用ロジック
    /// </summary>
    public partial class WaitSpinnerProgressView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WaitSpinnerProgressView()
        {
            InitializeComponent();
        }
    }
}
