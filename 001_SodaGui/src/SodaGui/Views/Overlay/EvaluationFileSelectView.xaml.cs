/*
 * Plain user control with no logic in code; its constructor only calls InitializeComponent to
 * build the XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// EvaluationFileSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class EvaluationFileSelectView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EvaluationFileSelectView()
        {
            InitializeComponent();
        }
    }
}
