using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// DataConbinPreviewPage.xaml の相互作用ロジック
    /// </summary>
    public partial class DataConbinPreviewPage : Page
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataConbinPreviewPage()
        {
            InitializeComponent();
        }
    }
}
