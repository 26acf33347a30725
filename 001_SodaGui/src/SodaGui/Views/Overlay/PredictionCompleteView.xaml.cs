using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionCompleteView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionCompleteView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionCompleteView()
        {
            InitializeComponent();
        }
    }
}
