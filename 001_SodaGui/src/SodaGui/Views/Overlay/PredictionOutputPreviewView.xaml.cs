/*
 * Code-behind for a WPF user control whose constructor only loads its XAML; it holds no state or
 * handlers here.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionOutputPreviewView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionOutputPreviewView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionOutputPreviewView()
        {
            InitializeComponent();
        }
    }
}
