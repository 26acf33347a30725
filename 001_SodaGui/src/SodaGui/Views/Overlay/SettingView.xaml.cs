using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// SettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingView()
        {
            InitializeComponent();
        }
    }
}
