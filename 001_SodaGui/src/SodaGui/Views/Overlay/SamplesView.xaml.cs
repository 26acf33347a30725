using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// SamplesView.xaml の相互作用ロジック
    /// </summary>
    public partial class SamplesView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SamplesView()
        {
            InitializeComponent();
        }
    }
}
