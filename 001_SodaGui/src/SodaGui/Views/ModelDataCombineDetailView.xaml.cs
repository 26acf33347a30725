/*
 * Code-behind for a ScrollableView whose constructor only runs InitializeComponent to build the
 * XAML-declared content.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelDataCombineDetailView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelDataCombineDetailView : ScrollableView
    {
        public ModelDataCombineDetailView()
        {
            InitializeComponent();
        }
    }
}
