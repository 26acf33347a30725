/*
 * Code-behind for a help control that opens clicked links with the system's default handler rather
 * than following them inside WPF.
 */
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace SodaGui.Views.Popup
{
    /// <summary>
    /// InAppHelpView.xaml の相互作用ロジック
    /// </summary>
    public partial class InAppHelpView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InAppHelpView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ヘルプのリンク先を既定のアプリケーションで開く
        /// </summary>
        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // A file URI passes its local path; any other URI passes its absolute form.
            Process.Start(e.Uri.IsFile ? e.Uri.LocalPath : e.Uri.AbsoluteUri);
            // Marking the event handled stops WPF's own navigation to the link.
            e.Handled = true;
        }
    }
}
