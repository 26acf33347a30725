/*
 * Plain user control whose constructor only loads its XAML markup through InitializeComponent and
 * adds nothing else.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset
{
    /// <summary>
    /// TemplateTimeUnitSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateTimeUnitSelectView : UserControl
    {
        public TemplateTimeUnitSelectView()
        {
            InitializeComponent();
        }
    }
}
