using SodaGui.ViewModels.Bases;
using System.Windows;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom
{
    /// <summary>
    /// Custom モードで使うタブ項目情報
    /// </summary>
    public class CustomDetailTabItemContext : SharedPropertyBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomDetailTabItemContext()
        {
            // Tabs start enabled, so a tab stays usable unless a caller sets IsEnabled to false
            // after construction.
            IsEnabled = true;
        }

        /// <summary>
        /// タブ表示名取得設定
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// 表示ビュー取得設定
        /// </summary>
        public FrameworkElement View { get; set; }

        /// <summary>
        /// ビューモデル取得設定
        /// </summary>
        public CustomReadDataDetailViewModel ViewModel { get; set; }

        /// <summary>
        /// タブを有効化するか取得設定
        /// </summary>
        public bool IsEnabled { get; set; }
        
        /// <summary>
        /// ログのファイル格納ディレクトリ名
        /// </summary>
        public string LogDispName { get; set; }
    }
}
