/*
 * Lets a comparison tab view model hand back rendered screen bitmaps.
 */
using System.Collections.Generic;

namespace SodaGui.Interface
{
    public interface ICompareTabViewModel
    {
        List<System.Windows.Media.Imaging.RenderTargetBitmap> GetScreenImages();
    }
}
