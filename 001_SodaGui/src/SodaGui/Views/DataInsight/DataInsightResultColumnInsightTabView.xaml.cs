/*
 * Code-behind that only loads the column insight tab's XAML layout and derives from
 * ScrollableView.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views.DataInsight
{
    /// <summary>
    /// DataInsightResultColumnInsightTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightResultColumnInsightTabView : ScrollableView
    {
        public DataInsightResultColumnInsightTabView()
        {
            InitializeComponent();
        }
    }
}
