using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TrainingSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class TrainingSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingSettingView()
        {
            InitializeComponent();
        }
    }
}
