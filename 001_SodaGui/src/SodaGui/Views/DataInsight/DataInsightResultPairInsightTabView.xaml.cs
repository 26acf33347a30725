/*
 * Code-behind that only loads the pair insight tab's XAML layout, on a ScrollableView base.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views.DataInsight
{
    /// <summary>
    /// DataInsightResultPairInsightTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightResultPairInsightTabView : ScrollableView
    {
        public DataInsightResultPairInsightTabView()
        {
            InitializeComponent();
        }
    }
}
