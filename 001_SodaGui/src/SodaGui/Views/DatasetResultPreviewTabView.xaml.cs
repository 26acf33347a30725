/*
 * Code-behind for a ScrollableView tab whose constructor only runs InitializeComponent to build
 * the XAML-declared content.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// DatasetResultPreviewTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DatasetResultPreviewTabView : ScrollableView
    {
        public DatasetResultPreviewTabView()
        {
            InitializeComponent();
        }
    }
}
