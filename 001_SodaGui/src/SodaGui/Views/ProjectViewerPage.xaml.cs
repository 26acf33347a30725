using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ProjectViewerPage.xaml の相互作用ロジック
    /// </summary>
    public partial class ProjectViewerPage : Page
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ProjectViewerPage()
        {
            InitializeComponent();
        }
    }
}
