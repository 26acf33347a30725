/*
 * Plain user control with no code logic; constructing it only runs InitializeComponent, which
 * builds the elements declared in its XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelAccuracyDetailMltView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelAccuracyDetailMltView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelAccuracyDetailMltView()
        {
            InitializeComponent();
        }
    }
}
