/*
 * Plain user control whose constructor only runs InitializeComponent to build the content declared
 * in XAML.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay.DataInsight
{
    /// <summary>
    /// DataInsightWizardView.xaml の相互作用ロジック
    /// </summary>
    public partial class DataInsightWizardView : UserControl
    {
        public DataInsightWizardView()
        {
            InitializeComponent();
        }
    }
}
