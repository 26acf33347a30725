/*
 * User control code-behind that tells the bound ConbindingDataItem when the user switches a join
 * key, passing the combo box's Tag to its ColumnCmbChangeCmd.
 */
using System.Windows;
using System.Windows.Controls;
using SodaGui.ViewModels.Items;

namespace SodaGui.Views.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// CustomDataJoinRelationSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomDataJoinRelationSettingView : UserControl
    {
        public CustomDataJoinRelationSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 結合キーをユーザーが変えたときに、項目の ColumnCmbChangeCmd を Tag ("row" / "relation") を引数に実行します。
        /// </summary>
        private void OnKeySelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A hard cast, so a sender that is not a FrameworkElement throws instead of being
            // skipped.
            var combo = (FrameworkElement)sender;
            // Only a switch from one key to another counts; a first pick from none or a clear to
            // none leaves the item untouched.
            if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
            {
                (combo.DataContext as ConbindingDataItem)?.ColumnCmbChangeCmd.Execute(combo.Tag);
            }
        }
    }
}
