/*
 * Code-behind for a WPF user control that adds no logic of its own beyond loading its XAML markup
 * when constructed.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// PredictionDatasetFileSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class PredictionDatasetFileSelectView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PredictionDatasetFileSelectView()
        {
            InitializeComponent();
        }
    }
}
