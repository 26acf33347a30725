/*
 * Plain user control with no logic in code; its constructor only calls InitializeComponent to
 * build the XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.License
{
    /// <summary>
    /// LicenseOnlineRegisterView.xaml の相互作用ロジック
    /// </summary>
    public partial class LicenseOnlineRegisterView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseOnlineRegisterView()
        {
            InitializeComponent();
        }
    }
}
