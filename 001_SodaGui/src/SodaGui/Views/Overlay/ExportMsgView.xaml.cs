using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// ExportMsgView.xaml の相互作用ロジック
    /// </summary>
    public partial class ExportMsgView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExportMsgView()
        {
            InitializeComponent();
        }
    }
}
