/*
 * Code-behind that only loads the data insight result view's XAML as a plain UserControl.
 */
using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// DataInsightResultView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightResultView : UserControl
    {
        public DataInsightResultView()
        {
            InitializeComponent();
        }
    }
}
