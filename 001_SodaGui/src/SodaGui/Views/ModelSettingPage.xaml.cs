using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelSettingPage.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelSettingPage : Page
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelSettingPage()
        {
            InitializeComponent();
        }
    }
}
