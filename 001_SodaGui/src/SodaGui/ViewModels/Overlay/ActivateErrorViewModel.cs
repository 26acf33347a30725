/*
 * View model for the activation-failure dialog. It picks one of two resource messages and offers
 * retry and cancel. Both commands close the overlay layer chosen by IsOverlayOnOverlay, but only
 * retry then calls RetryDelegete, so cancel returns nothing to the host. It has no base class and
 * raises no change notifications. ErrorMessage is therefore fixed at construction, and
 * IsOverlayOnOverlay is read only when a button is pressed.
 */
using System.Windows;
using System.Windows.Input;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using SodaGui.Properties;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// ActivateErrorを表示するViewModelクラス
    /// </summary>
    public class ActivateErrorViewModel
    {
        public delegate void EventDelegae(object param);
        /// <summary>
        /// Retryボタン指定ハンドラ
        /// </summary>
        public EventDelegae RetryDelegete { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// OverlayOnOverlayに表示されているか否か
        /// </summary>
        public bool IsOverlayOnOverlay
        {
            get;
            set;
        }

        /// <summary>
        /// RetryButtonのコマンドプロパティ
        /// </summary>
        public ICommand RetryCmd { get; private set; }

        /// <summary>
        /// CancelButtonのコマンドプロパティ
        /// </summary>
        public ICommand CancelCmd { get; private set; }

        public ActivateErrorViewModel(bool isExpirationError)
        {
            this.RetryCmd = new SimpleCommand(OnRetry);
            this.CancelCmd = new SimpleCommand(OnCancel);
            this.IsOverlayOnOverlay = false;
            // true selects the expiration-specific message; false selects the general
            // activation-failure message.
            this.ErrorMessage = isExpirationError ? Resources.IDS_Activate_ExpirationFailed_Description : Resources.IDS_Activate_Failed_Description;
        }

        /// <summary>
        /// Retryボタン押下時
        /// </summary>
        /// <param name="parameter"></param>
        private void OnRetry(object parameter)
        {
            // The overlay is closed before RetryDelegete is invoked, so anything the retry
            // callback opens stays open.
            if (this.IsOverlayOnOverlay)
            {
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
            else
            {
                OverlayViewModel.Instance.CloseOverlay();
            }

            this.RetryDelegete?.Invoke(parameter);
        }

        /// <summary>
        /// Cancelボタン押下時
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCancel(object parameter)
        {
            // Cancel only closes the layer; no delegate is called, so the host is not told about
            // the cancel.
            if (this.IsOverlayOnOverlay)
            {
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
            }
            else
            {
                OverlayViewModel.Instance.CloseOverlay();
            }
        }
    }
}
