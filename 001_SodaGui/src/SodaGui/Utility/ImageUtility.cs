/*
 * Stacks bitmaps top to bottom into one new bitmap, as wide as the widest input and as tall as all
 * heights added together, with each image drawn at the left edge.
 */
namespace SodaGui.Utility
{
    using System.Collections.Generic;
    using System.Drawing;

    public class ImageUtility
    {
        public static Bitmap ImageCombineVertical(List<Bitmap> bitmapList)
        {
            int width = 0;
            int height = 0;
            System.Drawing.Imaging.PixelFormat format = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;

            foreach (Bitmap image in bitmapList)
            {
                if (width < image.Width)
                {
                    width = image.Width;
                }

                height += image.Height;

                // The output takes the format with the most bits per pixel, starting from 8bpp
                // indexed; on a tie the earlier format is kept.
                if (Image.GetPixelFormatSize(format) < Image.GetPixelFormatSize(image.PixelFormat))
                {
                    format = image.PixelFormat;
                }
            }

            Bitmap combineBitmap = new Bitmap(width, height, format);
            Rectangle destRect = new Rectangle();

            using (Graphics g = Graphics.FromImage(combineBitmap))
            {
                foreach (Bitmap image in bitmapList)
                {
                    destRect.Width = image.Width;
                    destRect.Height = image.Height;
                    g.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                    // The next image starts where this one ends, so inputs 100 and 50 pixels tall
                    // land at Y 0 and Y 100.
                    destRect.Y = destRect.Bottom;
                }
            }

            return combineBitmap;
        }

    }
}
