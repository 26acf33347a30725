namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// ダイアログ表示するデータコンテキストのベースクラス.
    /// </summary>
    public abstract class PopupContentViewModelBase : SharedPropertyBase
    {
        /// <summary>ダイアログを閉じるイベントのデリゲート.</summary>
        public EventDelegate CloseRequest;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        protected PopupContentViewModelBase()
        {
        }

        /// <summary>イベントのデリゲート</summary>
        public delegate void EventDelegate();
    }
}
