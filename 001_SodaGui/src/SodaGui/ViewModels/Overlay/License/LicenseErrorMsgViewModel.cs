/*
 * Backs a dismissable license error overlay whose Text is set by the caller after construction.
 * The same message can be stacked on any of three overlay layers, so the caller sets OVCount to
 * the layer it was shown on. The OK command then closes only that layer and logs the dismissal.
 */
namespace SodaGui.ViewModels.Overlay.License
{
    using System.Windows.Input;
    using SodaGui.Models;
    using SodaGui.ViewModels.Bases;
    using SodaGui.ViewModels.Commands;

    /// <summary>
    /// ライセンスエラー情報表示画面のViewModel
    /// </summary>
    public class LicenseErrorMsgViewModel : SharedPropertyBase
    {
        /// <summary>
        /// エラー情報
        /// </summary>
        private string text;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseErrorMsgViewModel" /> class.
        /// </summary>
        public LicenseErrorMsgViewModel()
        {
            this.Text = string.Empty;
            this.OkCmd = new SimpleCommand(this.OnOk);
            // Defaults to the base overlay layer; a caller that shows this message on a higher
            // layer must change OVCount, or OK will close the wrong layer.
            this.OVCount = OverlayCount.First;
        }

        /// <summary>
        /// オーバーレイを閉じるコマンド
        /// </summary>
        public ICommand OkCmd { get; private set; }

        /// <summary>
        /// エラー情報プロパティ
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.SetProperty(ref this.text, value);
            }
        }

        /// <summary>
        /// オーバーレイのカウントのプロパティ
        /// </summary>
        public OverlayCount OVCount { get; set; }

        /// <summary>
        /// オーバーレイを閉じる
        /// </summary>
        /// <param name="parameter">引数</param>
        private void OnOk(object parameter)
        {
            if (this.OVCount == OverlayCount.First)
            {
                OverlayViewModel.Instance.CloseOverlay();
                LogSendManager.TrackEvent("CloseLicenseErrorMsg");
            }
            else if (this.OVCount == OverlayCount.Second)
            {
                OverlayOnOverlayViewModel.Instance.CloseOverlay();
                LogSendManager.TrackEvent("CloseLicenseErrorMsg");
            }
            else
            {
                // Any value other than First or Second closes the third-layer overlay, not only a
                // value that names the third layer.
                OverlayOnThirdOverlayViewModel.Instance.CloseOverlay();
                LogSendManager.TrackEvent("CloseLicenseErrorMsg");
            }
        }
    }
}
