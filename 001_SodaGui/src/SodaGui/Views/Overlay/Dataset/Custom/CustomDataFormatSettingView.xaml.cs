/*
 * User control code-behind that runs the ICommand kept in the data type selector's Tag, with a
 * null argument, when the user switches types.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SodaGui.Views.Overlay.Dataset.Custom
{
    /// <summary>
    /// CustomDataFormatSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomDataFormatSettingView : UserControl
    {
        public CustomDataFormatSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// データタイプをユーザーが変えたときに、Tag のコマンドを実行します。
        /// </summary>
        private void OnDataTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both lists must be non-empty, so a first selection from nothing and a clear to
            // nothing are ignored; only a switch between two types fires.
            if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
            {
                ((sender as FrameworkElement)?.Tag as ICommand)?.Execute(null);
            }
        }
    }
}
