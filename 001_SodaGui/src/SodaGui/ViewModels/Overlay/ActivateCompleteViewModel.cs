/*
 * View model for the activation-complete dialog. It exposes the license period text and an OK
 * command. OK closes the overlay layer selected by IsOverlayOnOverlay and then calls the optional
 * OkDelegete with the command parameter. The constructor sets IsOverlayOnOverlay to false, so a
 * host showing the dialog on OverlayOnOverlayViewModel has to set it to true.
 */
using System.Windows;
using System.Windows.Input;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// ActivateCompleteを表示するViewModelクラス
    /// </summary>
    public class ActivateCompleteViewModel : SharedPropertyBase
    {
        public delegate void EventDelegae(object param);
        /// <summary>
        /// OKボタン指定ハンドラ
        /// </summary>
        public EventDelegae OkDelegete { get; set; }

        /// <summary>
        /// OkButtonのコマンドプロパティ
        /// </summary>
        public ICommand OKCmd { get; private set; }

        private string licenseLimitDay;

        public ActivateCompleteViewModel()
        {
            this.OKCmd = new SimpleCommand(OnOk);
            this.IsOverlayOnOverlay = false;
        }

        /// <summary>
        /// ライセンス期間表示文字列
        /// </summary>
        public string LicenseLimitDay
        {
            get { return this.licenseLimitDay; }
            // SetProperty raises change notification, so the bound text updates when the host
            // assigns the value after construction.
            set { this.SetProperty(ref this.licenseLimitDay, value); }
        }

        /// <summary>
        /// OverlayOnOverlayに表示されているか否か
        /// </summary>
        public bool IsOverlayOnOverlay
        {
            get;
            set;
        }

        /// <summary>
        /// OKボタンを押下時
        /// </summary>
        /// <param name="parameter"></param>
        private void OnOk(object parameter)
        {
            // The overlay is closed before OkDelegete runs, so anything the callback opens is not
            // closed by this step.
            if (this.IsOverlayOnOverlay)
            {
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
            else
            {
                OverlayViewModel.Instance.CloseOverlay();
            }

            this.OkDelegete?.Invoke(parameter);
        }
    }
}
