/*
 * Lists the sides a balloon can point toward, with None meaning no pointer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SodaGui.Models
{
    public enum BaloonDirection
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
    }
}
