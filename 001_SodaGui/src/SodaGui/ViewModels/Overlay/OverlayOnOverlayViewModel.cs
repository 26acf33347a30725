/*
 * Single shared second overlay layer, above the first; the private constructor leaves Instance as
 * the only object.
 */
namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 2層目のオーバーレイ（1層目の上）
    /// </summary>
    public class OverlayOnOverlayViewModel : OverlayViewModelBase
    {
        /// <summary>
        /// 唯一のインスタンス
        /// </summary>
        public static OverlayOnOverlayViewModel Instance { get; } = new OverlayOnOverlayViewModel();

        private OverlayOnOverlayViewModel()
        {
        }
    }
}
