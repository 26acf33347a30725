using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// DocumentView.xaml の相互作用ロジック
    /// </summary>
    public partial class DocumentView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DocumentView()
        {
            InitializeComponent();
        }
    }
}
