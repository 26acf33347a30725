/*
 * Plain user control whose constructor only loads its XAML markup through InitializeComponent and
 * adds nothing else.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset
{
    /// <summary>
    /// TemplateSelectTargetView.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateSelectTargetView : UserControl
    {
        public TemplateSelectTargetView()
        {
            InitializeComponent();
        }
    }
}
