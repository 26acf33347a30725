/*
 * Lists six resource kinds, from colors and numbers to data templates.
 */
using System.Windows;
using System.Windows.Media;

namespace SodaGui.Models
{
    public enum StaticResourceType
    {
        Color,
        Number,
        Image,
        TextBlock,
        DropDown,
        DataTemplate,

    }
}
