using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// DataDropInputView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataDropInputView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataDropInputView()
        {
            InitializeComponent();
        }
    }
}
