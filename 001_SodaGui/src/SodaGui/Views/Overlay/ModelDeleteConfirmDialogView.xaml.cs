/*
 * Plain user control with no logic in code; its constructor only calls InitializeComponent to
 * build the XAML-declared content.
 */
using System.Windows.Controls;

namespace SodaGui.Views.Overlay
{
    /// <summary>
    /// ModelDeleteConfirmDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelDeleteConfirmDialogView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelDeleteConfirmDialogView()
        {
            InitializeComponent();
        }
    }
}
