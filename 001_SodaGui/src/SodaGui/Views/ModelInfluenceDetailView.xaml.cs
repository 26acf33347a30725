/*
 * Code-behind for a ScrollableView that adds no logic and only loads its XAML markup on
 * construction.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelInfluenceDetailView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelInfluenceDetailView : ScrollableView
    {
        public ModelInfluenceDetailView()
        {
            InitializeComponent();
        }
    }
}
