using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionHistoryView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionHistoryView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionHistoryView()
        {
            InitializeComponent();
        }
    }
}
