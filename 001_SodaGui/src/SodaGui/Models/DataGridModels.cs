/*
 * Names which sides of a data grid cell get borders. LeftRight comes after None, so its value is
 * 12.
 */
namespace SodaGui.Models
{
    public enum DataGridBorderPos
    {
        Left,
        Right,
        Top,
        Bottom,
        LeftTop,
        RightBottom,
        TopRightBottom,
        LeftRightBottom,
        LeftRightTop,
        LeftTopBottom,
        All,
        None,
        LeftRight
    }
}
