/*
 * Page code-behind that passes focus events from name editors to commands on its
 * ModelSettingPageModel data context, handing each command the sender's own DataContext, meaning
 * the list item or folder being edited. A list item's name runs EditCmd when focus arrives and
 * LostFocusCmd when it leaves, in that order as focus moves in and out of the editor. A folder
 * name runs only ProjectNameLostFocusCmd. If the page's DataContext is not a
 * ModelSettingPageModel, each handler does nothing. A sender that is not a FrameworkElement makes
 * the cast throw.
 */
using System.Windows;
using System.Windows.Controls;

using SodaGui.ViewModels;

namespace SodaGui.Views
{
    /// <summary>
    /// ModelSettingPage.xaml の相互作用ロジック
    /// </summary>
    public partial class ModelSettingPage : Page
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ModelSettingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 一覧の項目の名前の編集開始 (EditCmd が元の名前を控える)
        /// </summary>
        private void OnNameGotFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as ModelSettingPageModel)?.EditCmd.Execute(((FrameworkElement)sender).DataContext);
        }

        /// <summary>
        /// 一覧の項目の名前の確定 (LostFocusCmd)
        /// </summary>
        private void OnNameLostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as ModelSettingPageModel)?.LostFocusCmd.Execute(((FrameworkElement)sender).DataContext);
        }

        /// <summary>
        /// フォルダ名の確定 (ProjectNameLostFocusCmd)
        /// </summary>
        private void OnFolderNameLostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as ModelSettingPageModel)?.ProjectNameLostFocusCmd.Execute(((FrameworkElement)sender).DataContext);
        }
    }
}
