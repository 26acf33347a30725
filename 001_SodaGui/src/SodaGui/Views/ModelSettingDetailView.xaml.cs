/*
 * Code-behind for a ScrollableView whose constructor only builds the content declared in its XAML.
 */
using SodaGui.Views.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelSettingDetailView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelSettingDetailView : ScrollableView
    {
        public ModelSettingDetailView()
        {
            InitializeComponent();
        }
    }
}
