/*
 * Reads the mouse position through user32. GetNowPosition turns the screen point into client
 * coordinates of the window hosting v and then into device-independent units, while GetCursorPos
 * returns raw screen pixels.
 */
namespace SodaGui.Utility
{
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;

    public static class CursorUtility
    {
        [DllImport("user32.dll")]
        private static extern void GetCursorPos(out POINT pt);

        [DllImport("user32.dll")]
        private static extern int ScreenToClient(System.IntPtr hwnd, ref POINT pt);

        private struct POINT
        {
            public int X;
            public int Y;
        }

        public static Point GetNowPosition(Visual v)
        {
            POINT pt;
            GetCursorPos(out pt);
            // v must be shown in a window backed by an HwndSource, or the cast or FromVisual
            // yields null.
            ScreenToClient((PresentationSource.FromVisual(v) as HwndSource).Handle, ref pt);
            Point point = new Point(pt.X, pt.Y);
            point = PresentationSource.FromVisual(v).CompositionTarget.TransformFromDevice.Transform(point);
            return point;
        }

        public static Point GetCursorPos()
        {
            POINT pt;
            GetCursorPos(out pt);

            return new Point(pt.X, pt.Y);
        }
    }
}
