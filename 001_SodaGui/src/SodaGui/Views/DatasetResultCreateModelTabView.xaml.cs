/*
 * Code-behind for a ScrollableView tab whose constructor only builds the content declared in its
 * XAML.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// DatasetResultCreateModelTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DatasetResultCreateModelTabView : ScrollableView
    {
        public DatasetResultCreateModelTabView()
        {
            InitializeComponent();
        }
    }
}
