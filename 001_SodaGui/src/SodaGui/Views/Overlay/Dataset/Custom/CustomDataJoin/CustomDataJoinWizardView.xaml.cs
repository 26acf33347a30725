/*
 * Plain user control with no code logic; constructing it only builds the content declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// CustomDataJoinWizardView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomDataJoinWizardView : UserControl
    {
        public CustomDataJoinWizardView()
        {
            InitializeComponent();
        }
    }
}
