using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionProgressView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionProgressView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionProgressView()
        {
            InitializeComponent();
        }
    }
}
