/*
 * Single shared third overlay layer, above the second; the private constructor leaves Instance as
 * the only object.
 */
namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 3層目のオーバーレイ（2層目の上）
    /// </summary>
    public class OverlayOnThirdOverlayViewModel : OverlayViewModelBase
    {
        /// <summary>
        /// 唯一のインスタンス
        /// </summary>
        public static OverlayOnThirdOverlayViewModel Instance { get; } = new OverlayOnThirdOverlayViewModel();

        private OverlayOnThirdOverlayViewModel()
        {
        }
    }
}
