using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TrainingWizardView.xaml の相互作用ロジック
    /// </summary>
    public partial class TrainingWizardView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingWizardView()
        {
            InitializeComponent();
        }
    }
}
