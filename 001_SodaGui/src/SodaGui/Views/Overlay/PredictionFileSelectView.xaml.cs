/*
 * Code-behind for a WPF user control whose constructor only loads the markup; its behavior lives
 * entirely in the XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionFileSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionFileSelectView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionFileSelectView()
        {
            InitializeComponent();
        }
    }
}
