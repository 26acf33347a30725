/*
 * Code-behind for a ScrollableView tab that only builds its XAML-declared content when
 * constructed.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// DatasetResultStepTabView.xaml の相互作用ロジック
    /// </summary>
    public partial class DatasetResultStepTabView : ScrollableView
    {
        public DatasetResultStepTabView()
        {
            InitializeComponent();
        }
    }
}
