/*
 * Plain user control with no logic in code; its constructor only calls InitializeComponent to
 * build the XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// CustomDataJoinAggregationSettingTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomDataJoinAggregationSettingTabView : UserControl
    {
        public CustomDataJoinAggregationSettingTabView()
        {
            InitializeComponent();
        }
    }
}
