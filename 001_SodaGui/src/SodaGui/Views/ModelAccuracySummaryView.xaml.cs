using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelAccuracySummaryView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelAccuracySummaryView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelAccuracySummaryView()
        {
            InitializeComponent();
        }
    }
}
