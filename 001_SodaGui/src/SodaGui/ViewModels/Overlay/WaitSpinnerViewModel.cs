namespace SodaGui.ViewModels.Overlay
{
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;
    using System;
    using System.Windows.Input;

    /// <summary>
    /// WaitSpinnerOverlay 用 ViewModelクラス
    /// </summary>
    public class WaitSpinnerViewModel : SharedPropertyBase
    {
        /// <summary>
        /// キャンセルボタンイベント
        /// </summary>
        public Action<object> cancelEvent;

        /// <summary>
        /// タイトル
        /// </summary>
        private string title;

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        private bool isCancelButtonVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitSpinnerViewModel" /> class.
        /// </summary>
        public WaitSpinnerViewModel()
        {
            this.IsCancelButtonVisible = false;
            this.CancelCmd = new SimpleCommand(new CommandEventDelegate(this.OnCancel));
        }

        /// <summary>
        /// Cancel コマンド
        /// </summary>
        public ICommand CancelCmd { get; set; }

        /// <summary>
        /// タイトルバープロパティ
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.SetProperty(ref this.title, value);
            }
        }

        /// <summary>
        /// キャンセルボタンプロパティー
        /// </summary>
        public bool IsCancelButtonVisible
        {
            get
            {
                return this.isCancelButtonVisible;
            }

            set
            {
                this.SetProperty(ref this.isCancelButtonVisible, value);
            }
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnCancel(object parameter)
        {
            this.cancelEvent?.Invoke(parameter);
        }
    }
}
