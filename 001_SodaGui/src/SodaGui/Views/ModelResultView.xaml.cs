using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelResultView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelResultView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelResultView()
        {
            InitializeComponent();
        }
    }
}
