using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// VariousSettingTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class VariousSettingTabView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VariousSettingTabView()
        {
            InitializeComponent();
        }
    }
}
