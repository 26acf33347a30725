/*
 * Code-behind for a ScrollableView whose constructor only builds the content declared in its XAML.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelAccuracyDetailView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelAccuracyDetailView : ScrollableView
    {
        public ModelAccuracyDetailView()
        {
            InitializeComponent();
        }
    }
}
