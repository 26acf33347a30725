using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// MsgBoxView.xaml の相互作用ロジック
    /// </summary>
    public partial class MsgBoxView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MsgBoxView()
        {
            InitializeComponent();
        }
    }
}
