/*
 * Plain user control whose constructor only loads its XAML markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.CreateSlide
{
    /// <summary>
    /// CreateSlideWizardView.xaml の相互作用ロジック
    /// </summary>
    public partial class CreateSlideWizardView : UserControl
    {
        public CreateSlideWizardView()
        {
            InitializeComponent();
        }
    }
}
