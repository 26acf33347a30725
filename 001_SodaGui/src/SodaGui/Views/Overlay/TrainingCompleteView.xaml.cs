using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TrainingCompleteView.xaml の相互作用ロジック
    /// </summary>
    public partial class TrainingCompleteView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingCompleteView()
        {
            InitializeComponent();
        }
    }
}
