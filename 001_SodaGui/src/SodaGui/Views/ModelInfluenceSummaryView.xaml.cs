using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelInfluenceSummaryView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelInfluenceSummaryView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelInfluenceSummaryView()
        {
            InitializeComponent();
        }
    }
}
