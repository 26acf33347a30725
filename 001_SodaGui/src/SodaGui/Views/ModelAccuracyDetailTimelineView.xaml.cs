/*
 * Plain user control with no code logic; constructing it only runs InitializeComponent, which
 * builds the elements declared in its XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelAccuracyDetailTimelineView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelAccuracyDetailTimelineView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelAccuracyDetailTimelineView()
        {
            InitializeComponent();
        }
    }
}
