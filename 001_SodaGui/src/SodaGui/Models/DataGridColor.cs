/*
 * Two enums naming the color and font-size choices for data grid cells, with the positive and
 * negative shades distinguished by numeric suffixes.
 */
using System.Windows;

namespace SodaGui.Models
{
    /// <summary>
    /// bootstrap使用色全体
    /// </summary>
    public enum DataGridCellColor
    {
        /// <summary>
        /// Default is value 0, so an uninitialized field of this enum reads as Default.
        /// </summary>
        Default,
        Positive,
        Negative,
        Positive100,
        Positive80,
        Positive60,
        Positive40,
        Positive50,
        Positive20,
        Negative100,
        Negative80,
        Negative60,
        Negative50,
        Negative40,
        Negative20,
        Gray,
        Primary,
        Secondary,
        Red,
        Blue,
        Black_40,
        Black_70
    }

    public enum DataGridCellFontSize
    {
        Baisic,
        Large,
        MLarge,
        Small,
        XSmall
    }
}
