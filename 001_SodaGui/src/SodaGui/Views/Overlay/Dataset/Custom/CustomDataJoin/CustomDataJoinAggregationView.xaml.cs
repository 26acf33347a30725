/*
 * Plain user control with no logic in code; its constructor only runs InitializeComponent to build
 * its XAML content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// CustomDataJoinAggregationView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomDataJoinAggregationView : UserControl
    {
        public CustomDataJoinAggregationView()
        {
            InitializeComponent();
        }
    }
}
