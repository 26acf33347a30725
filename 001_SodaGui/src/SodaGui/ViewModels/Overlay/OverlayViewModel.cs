/*
 * Single shared first overlay layer, over the main screen; Instance is the only object.
 */
namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 1層目のオーバーレイ（メイン画面の上）
    /// </summary>
    public class OverlayViewModel : OverlayViewModelBase
    {
        /// <summary>
        /// 唯一のインスタンス
        /// </summary>
        public static OverlayViewModel Instance { get; } = new OverlayViewModel();

        private OverlayViewModel()
        {
        }
    }
}
