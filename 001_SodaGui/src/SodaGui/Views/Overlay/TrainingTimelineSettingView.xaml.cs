/*
 * Code-behind for a WPF user control that adds no logic beyond constructing its XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TrainingTimelineSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class TrainingTimelineSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingTimelineSettingView()
        {
            InitializeComponent();
        }
    }
}
