/*
 * Base view model for tabbed result pages. It keeps the tab list and the selected tab, plus the
 * shown item's name, favorite state and whether an item is shown at all. Changing the selected tab
 * logs a page view for a tab that exists, and shows in-app help unless isUserAction was cleared.
 * The favorite button changes no state itself: it raises an event carrying the current favorite
 * flag and the item type fixed at construction, and it is disabled while select-and-delete mode is
 * on.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// 結果画面（タブ付き）のViewModel基底クラス
    /// </summary>
    public class ResultViewModelBase : ViewModelBase, ITabPageViewModel
    {
        /// <summary>
        /// ユーザー操作によるタブ切り替えかどうか（プログラムからの切り替え中はfalse）
        /// </summary>
        protected bool isUserAction = true;

        private readonly ModelListItemType itemType;
        private int selectedTabIndex = -1;
        private bool hasResultItem;
        private string resultItemName = string.Empty;
        private bool isFavoriteItem;

        /// <summary>
        /// お気に入り状態の変更要求（お気に入り状態, 項目の種類）
        /// </summary>
        public event Action<bool, ModelListItemType> ItemFavoriteStateChanged;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="frame">ページフレーム</param>
        /// <param name="itemType">結果を表示する項目の種類</param>
        public ResultViewModelBase(Frame frame, ModelListItemType itemType) : base(frame)
        {
            this.itemType = itemType;
            this.TabItems = new ObservableCollection<TabItemContext>();
            this.ItemFavoriteCmd = new SimpleCommand(this.OnItemFavorite, this.CanItemFavorite);
        }

        /// <summary>
        /// 選択タブのインデックス
        /// </summary>
        public int SelectedTabIndex
        {
            get => this.selectedTabIndex;
            set
            {
                // Logging and help run on every set, even when SetProperty found the value
                // unchanged; an index of -1 or one past the end, as with an empty tab list, skips
                // the page view.
                this.SetProperty(ref this.selectedTabIndex, value);
                if (0 <= value && value < this.TabItems.Count)
                {
                    LogSendManager.TrackPageView(this.TabItems[value].LogDispName);
                }
                // Help appears only for user-driven switches, which is why derived classes clear
                // this flag around switches made from code.
                if (this.isUserAction)
                {
                    InAppHelpPresenter.ShowInAppHelp(this);
                }
            }
        }

        /// <summary>
        /// タブリスト
        /// </summary>
        public ObservableCollection<TabItemContext> TabItems { get; set; }

        /// <summary>
        /// 結果を表示する項目が選択されているかどうか
        /// </summary>
        public bool HasResultItem
        {
            get => this.hasResultItem;
            set => this.SetProperty(ref this.hasResultItem, value);
        }

        /// <summary>
        /// 選択中の項目名
        /// </summary>
        public string ResultItemName
        {
            get => this.resultItemName;
            set => this.SetProperty(ref this.resultItemName, value);
        }

        /// <summary>
        /// お気に入り情報
        /// </summary>
        public bool IsFavoriteItem
        {
            get => this.isFavoriteItem;
            set => this.SetProperty(ref this.isFavoriteItem, value);
        }

        /// <summary>
        /// お気に入りボタン
        /// </summary>
        public ICommand ItemFavoriteCmd { get; private set; }

        private void OnItemFavorite(object parameter)
        {
            // The flag is passed as it stands, not toggled, together with the item type from the
            // constructor; IsFavoriteItem itself is left unchanged here.
            this.ItemFavoriteStateChanged?.Invoke(this.IsFavoriteItem, this.itemType);
        }

        private bool CanItemFavorite(object parameter)
        {
            // Disabled while the shared setting manager is in select-and-delete mode.
            return !this.observableSettingManager.IsSelectAndDelete;
        }
    }
}
