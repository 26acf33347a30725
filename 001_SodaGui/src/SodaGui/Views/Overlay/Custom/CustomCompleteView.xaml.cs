/*
 * Plain user control with no code logic; constructing it only builds its XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Custom
{
    /// <summary>
    /// CustomCompleteView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomCompleteView : UserControl
    {
        public CustomCompleteView()
        {
            InitializeComponent();
        }
    }
}
