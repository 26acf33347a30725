/*
 * Code-behind for a ScrollableView tab that adds no logic and only loads its XAML markup on
 * construction.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// DatasetResultDataTypeTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DatasetResultDataTypeTabView : ScrollableView
    {
        public DatasetResultDataTypeTabView()
        {
            InitializeComponent();
        }
    }
}
