/*
 * Plain user control whose constructor only loads its XAML markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace SodaGui.Views
{
    /// <summary>
    /// DatasetResultView.xaml の相互作用ロジック
    /// </summary>
    public partial class DatasetResultView : UserControl
    {
        public DatasetResultView()
        {
            InitializeComponent();
        }
    }
}
