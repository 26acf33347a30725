using System.Windows.Controls;

namespace SodaGui.Views.Overlay.License
{
    /// <summary>
    /// LicenseHomeView.xaml の相互作用ロジック
    /// </summary>
    public partial class LicenseHomeView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseHomeView()
        {
            InitializeComponent();
        }
    }
}
