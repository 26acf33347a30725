/*
 * Code-behind for a ScrollableView tab that only builds its XAML-declared content when
 * constructed.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelCompareTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelCompareTabView : ScrollableView
    {
        public ModelCompareTabView()
        {
            InitializeComponent();
        }
    }
}
