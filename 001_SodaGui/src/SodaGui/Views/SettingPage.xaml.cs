using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// SettingPage.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingPage : Page
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingPage()
        {
            InitializeComponent();
        }
    }
}
