/*
 * Plain user control with no logic in code; its constructor only runs InitializeComponent to build
 * its XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// DatasetEvaluationFileSelectView.xaml の相互作用ロジック（データセットから作ったモデルの評価用ファイルを、データセットと同じ手順で作る）
    /// </summary>
    public partial class DatasetEvaluationFileSelectView : UserControl
    {
        public DatasetEvaluationFileSelectView()
        {
            InitializeComponent();
        }
    }
}
