using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// StartLoadingPage.xaml の相互作用ロジック
    /// </summary>
    public partial class StartLoadingPage : Page
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StartLoadingPage()
        {
            InitializeComponent();
        }
    }
}
