/*
 * Single shared fourth overlay layer, drawn above the third; the private constructor makes
 * Instance its only object.
 */
namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 4層目のオーバーレイ（3層目の上）
    /// </summary>
    public class OverlayOnFourthOverlayViewModel : OverlayViewModelBase
    {
        /// <summary>
        /// 唯一のインスタンス
        /// </summary>
        public static OverlayOnFourthOverlayViewModel Instance { get; } = new OverlayOnFourthOverlayViewModel();

        private OverlayOnFourthOverlayViewModel()
        {
        }
    }
}
