/*
 * Code-behind that only loads the summary tab's XAML layout, on a ScrollableView base.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views.DataInsight
{
    /// <summary>
    /// DataInsightResultSummaryTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightResultSummaryTabView : ScrollableView
    {
        public DataInsightResultSummaryTabView()
        {
            InitializeComponent();
        }
    }
}
