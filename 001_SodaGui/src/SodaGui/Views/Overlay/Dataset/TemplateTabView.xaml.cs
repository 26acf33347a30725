/*
 * Plain user control whose constructor only builds the content declared in its XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset
{
    /// <summary>
    /// TemplateTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateTabView : UserControl
    {
        public TemplateTabView()
        {
            InitializeComponent();
        }
    }
}
