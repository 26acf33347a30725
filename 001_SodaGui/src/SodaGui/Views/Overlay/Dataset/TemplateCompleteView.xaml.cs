/*
 * Plain user control whose constructor only loads its XAML markup through InitializeComponent and
 * adds nothing else.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset
{
    /// <summary>
    /// TemplateCompleteView.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateCompleteView : UserControl
    {
        public TemplateCompleteView()
        {
            InitializeComponent();
        }
    }
}
