/*
 * Code-behind for a WPF user control whose only work is loading its XAML markup in the
 * constructor.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// TrainingDataConbiningView.xaml の相互作用ロジック
    /// </summary>
    public partial class TrainingDataConbiningView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TrainingDataConbiningView()
        {
            InitializeComponent();
        }
    }
}
