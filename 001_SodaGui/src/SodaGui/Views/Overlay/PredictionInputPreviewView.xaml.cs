/*
 * Code-behind for a WPF user control that only calls InitializeComponent, so its layout and
 * bindings come from the XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionInputPreviewView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionInputPreviewView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionInputPreviewView()
        {
            InitializeComponent();
        }
    }
}
