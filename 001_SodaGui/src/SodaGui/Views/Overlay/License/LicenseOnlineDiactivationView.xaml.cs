/*
 * Plain user control with no logic in code; its constructor only calls InitializeComponent to
 * build the content declared in XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.License
{
    /// <summary>
    /// LicenseOnlineDiactivationView.xaml の相互作用ロジック
    /// </summary>
    public partial class LicenseOnlineDiactivationView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseOnlineDiactivationView()
        {
            InitializeComponent();
        }
    }
}
