using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionWizardView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionWizardView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionWizardView()
        {
            InitializeComponent();
        }
    }
}
