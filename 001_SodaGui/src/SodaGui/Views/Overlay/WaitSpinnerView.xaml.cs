using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// WaitSpinnerView.xaml の相互作用ロジック
    /// </summary>
    public partial class WaitSpinnerView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WaitSpinnerView()
        {
            InitializeComponent();
        }
    }
}
