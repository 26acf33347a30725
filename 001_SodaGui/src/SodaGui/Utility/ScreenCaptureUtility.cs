/*
 * Renders WPF elements into bitmaps and writes bitmaps to PNG files. CaptureElement draws the
 * whole element in one pass. CaptureElementDiv renders it in horizontal strips of 500 units, turns
 * each strip into a System.Drawing.Bitmap and hands the list, top to bottom, to
 * ImageUtility.ImageCombineVertical. The SaveToPngFile overloads write either kind of bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SodaGui.Utility
{
    static class ScreenCaptureUtility
    {
        public static RenderTargetBitmap CaptureElement(FrameworkElement element)
        {
            // The bitmap spans from the origin to the right and bottom edges of the descendant
            // bounds, and at 96 DPI one device-independent unit is one pixel. The element is
            // painted through a VisualBrush into those bounds, and Freeze makes the result
            // immutable so it can be used from other threads.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(element);
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)bounds.Right, (int)bounds.Bottom, 96, 96,
                System.Windows.Media.PixelFormats.Pbgra32);
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                VisualBrush vb = new VisualBrush(element);
                dc.DrawRectangle(vb, null, bounds);
            }
            bmp.Render(dv);
            bmp.Freeze();
            return bmp;
        }

        public static System.Drawing.Bitmap CaptureElementDiv(FrameworkElement element)
        {
            // エリアの分割サイズ
            double divHeight = 500;

            var bmpsDiv = new List<System.Drawing.Bitmap>();
            var elementHeight = element.ActualHeight;
            // Heights are truncated to whole units. An ActualHeight of 1234 gives ceil(1234/500) =
            // 3 strips and a remainder of 1234 - 1000 = 234, so the strips are 500, 500 and 234
            // high. A height of exactly 1000 gives two full strips, and a height below 1 gives no
            // strips and an empty list.
            var divCount = (int)System.Math.Ceiling((int)elementHeight / divHeight);
            var remainder = (int)elementHeight - (int)(divHeight * (divCount - 1));
            for (int i = 0; i < divCount; i++)
            {
                Rect bounds = VisualTreeHelper.GetDescendantBounds(element);
                var currentHeight = ((i == divCount - 1) ? remainder : divHeight);
                // Shifting the drawn bounds up by 500*i puts strip i at the top of its own bitmap,
                // so only that slice falls inside the bitmap's height.
                bounds.Y = 0 - (divHeight * i);
                RenderTargetBitmap bmp = new RenderTargetBitmap((int)element.ActualWidth, (int)currentHeight, 96, 96,
                    System.Windows.Media.PixelFormats.Pbgra32);
                DrawingVisual dv = new DrawingVisual();
                using (DrawingContext dc = dv.RenderOpen())
                {
                    VisualBrush vb = new VisualBrush(element);
                    dc.DrawRectangle(vb, null, bounds);
                }
                bmp.Render(dv);
                bmp.Freeze();

                // Each strip goes through a BMP-encoded memory stream to become a GDI+ bitmap. The
                // copy made from source no longer depends on the stream, which GDI+ otherwise
                // needs open for the bitmap's lifetime, so the stream and source can be disposed
                // here.
                using (var stream = new MemoryStream())
                {
                    BitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bmp));
                    encoder.Save(stream);
                    stream.Position = 0;
                    using (var source = new System.Drawing.Bitmap(stream))
                    {
                        System.Drawing.Bitmap chartPng = new System.Drawing.Bitmap(source);
                        bmpsDiv.Add(chartPng);
                    }
                }
            }

            return ImageUtility.ImageCombineVertical(bmpsDiv);
        }

        public static void SaveToPngFile(RenderTargetBitmap bitmap, string path)
        {
            // FileMode.Create overwrites any existing file at path.
            using (var filestream = new FileStream(path, FileMode.Create))
            {
                BitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.Save(filestream);
            }
        }

        /// <summary>
        /// Does the same as the overload above for a System.Drawing.Bitmap, called as an extension
        /// method.
        /// </summary>
        public static void SaveToPngFile(this System.Drawing.Bitmap bitmap, string path)
        {
            using (var filestream = new FileStream(path, FileMode.Create))
            {
                bitmap.Save(filestream, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }
}
