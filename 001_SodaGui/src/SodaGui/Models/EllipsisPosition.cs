/*
 * Positions where a shortened string places its ellipsis, including line-based variants.
 */
namespace SodaGui.Models
{
    /// <summary>
    /// 文字列を省略する位置
    /// </summary>
    public enum EllipsisPosition
    {
        Start,
        Middle,
        End,
        Line,
        LineFeed,
        TwoLineMiddle,
    }
}
