using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TrainingFileSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class TrainingFileSelectView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingFileSelectView()
        {
            InitializeComponent();
        }
    }
}
