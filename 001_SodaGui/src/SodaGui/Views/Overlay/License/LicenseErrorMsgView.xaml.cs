using System.Windows.Controls;

namespace SodaGui.Views.Overlay.License
{
    /// <summary>
    /// LicenseErrorMsgView.xaml の相互作用ロジック
    /// </summary>
    public partial class LicenseErrorMsgView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseErrorMsgView()
        {
            InitializeComponent();
        }
    }
}
