/*
 * Code-behind for a WPF user control whose only work is building its XAML-defined element tree in
 * the constructor.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionDataCombineView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionDataCombineView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionDataCombineView()
        {
            InitializeComponent();
        }
    }
}
