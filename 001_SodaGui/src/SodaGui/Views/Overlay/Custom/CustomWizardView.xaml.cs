/*
 * Plain user control with no code logic; constructing it only builds its XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Custom
{
    /// <summary>
    /// CustomWizardView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomWizardView : UserControl
    {
        public CustomWizardView()
        {
            InitializeComponent();
        }
    }
}
