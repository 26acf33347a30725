/*
 * Code-behind for a ScrollableView whose constructor only builds the content declared in its XAML.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelAccuracyAdviceView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelAccuracyAdviceView : ScrollableView
    {
        public ModelAccuracyAdviceView()
        {
            InitializeComponent();
        }
    }
}
