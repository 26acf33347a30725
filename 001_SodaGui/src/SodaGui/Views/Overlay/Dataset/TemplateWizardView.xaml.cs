/*
 * Plain user control whose constructor only builds the content declared in its XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset
{
    /// <summary>
    /// TemplateWizardView.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateWizardView : UserControl
    {
        public TemplateWizardView()
        {
            InitializeComponent();
        }
    }
}
