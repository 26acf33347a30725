/*
 * Code-behind for a ScrollableView that only builds its XAML-declared content when constructed.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelSummaryView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelSummaryView : ScrollableView
    {
        public ModelSummaryView()
        {
            InitializeComponent();
        }
    }
}
