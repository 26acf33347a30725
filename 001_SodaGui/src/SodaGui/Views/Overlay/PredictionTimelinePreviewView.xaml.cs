/*
 * Code-behind for a WPF user control that only builds its XAML element tree; there are no handlers
 * or fields here.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionTimelinePreviewView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionTimelinePreviewView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionTimelinePreviewView()
        {
            InitializeComponent();
        }
    }
}
