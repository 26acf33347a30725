/*
 * Holds what one plotted segment needs: start and end values, a brush for its dots and line, and
 * an optional image drawn above it. The values are set only through the constructor.
 * ScatterPlot2DPointCollection is the list type that the Points property of ScatterPlot2D takes.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SodaGui.Views.Controls
{
    /// <summary>
    /// plot point.
    /// </summary>
    public class ScatterPlot2DPoint
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="brush"></param>
        /// <param name="image"></param>
        public ScatterPlot2DPoint(double startPoint, double endPoint, Brush brush, ImageSource image = null)
        {
            // StartPoint does not have to be below EndPoint, because the plot maps each one on its
            // own.
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            this.Brush = brush;
            this.Image = image;
        }

        public double StartPoint
        {
            get;
            private set;
        }

        public double EndPoint
        {
            get;
            private set;
        }

        public ImageSource Image
        {
            get;
            private set;
        }

        public Brush Brush
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// plot points collection.
    /// </summary>
    public class ScatterPlot2DPointCollection : List<ScatterPlot2DPoint>
    {
    }

}
