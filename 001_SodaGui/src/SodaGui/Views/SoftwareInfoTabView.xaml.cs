using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// SoftwareInfoTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class SoftwareInfoTabView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SoftwareInfoTabView()
        {
            InitializeComponent();
        }
    }
}
