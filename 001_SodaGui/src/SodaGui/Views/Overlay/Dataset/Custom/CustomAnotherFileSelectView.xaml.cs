/*
 * Plain user control with no logic in code; its constructor only runs InitializeComponent to build
 * its XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset.Custom
{
    /// <summary>
    /// CustomAnotherFileSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomAnotherFileSelectView : UserControl
    {
        public CustomAnotherFileSelectView()
        {
            InitializeComponent();
        }
    }
}
