/*
 * Plain user control whose constructor only loads its XAML markup through InitializeComponent and
 * adds nothing else.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset.Custom
{
    /// <summary>
    /// CustomBuildDatasetView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomBuildDatasetView : UserControl
    {
        public CustomBuildDatasetView()
        {
            InitializeComponent();
        }
    }
}
