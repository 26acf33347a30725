/*
 * Plain user control with no logic in code; its constructor only runs InitializeComponent to build
 * the XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.DataInsight
{
    /// <summary>
    /// DataInsightTimeSeriesSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightTimeSeriesSettingView : UserControl
    {
        public DataInsightTimeSeriesSettingView()
        {
            InitializeComponent();
        }
    }
}
