/*
 * Plain user control whose constructor only runs InitializeComponent to build the content declared
 * in XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.DataInsight
{
    /// <summary>
    /// DataInsightFileSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightFileSelectView : UserControl
    {
        public DataInsightFileSelectView()
        {
            InitializeComponent();
        }
    }
}
