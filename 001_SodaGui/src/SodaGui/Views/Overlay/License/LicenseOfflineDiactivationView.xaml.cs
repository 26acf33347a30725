/*
 * Plain user control with no logic in code; its constructor only calls InitializeComponent to
 * build the content declared in XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.License
{
    /// <summary>
    /// LicenseOfflineDiactivationView.xaml の相互作用ロジック
    /// </summary>
    public partial class LicenseOfflineDiactivationView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseOfflineDiactivationView()
        {
            InitializeComponent();
        }
    }
}
