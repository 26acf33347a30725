// Stand-in for LiveCharts.Wpf 0.9 (not served by NuGet): CartesianChart, a plain control that draws its series
// in OnRender, scaled to its size: lines (with the area under them when Fill is set), columns side by side,
// stacked columns, scatter points sized by weight, the axis labels, separators, titles and sections.
// No animation, legend, tooltip or zoom.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Helpers;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// 横軸 AxisX[0]、縦軸 AxisY[ScalesYAt] で系列を描くグラフ
    /// </summary>
    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty = Register("Series", typeof(SeriesCollection));
        public static readonly DependencyProperty AxisXProperty = Register("AxisX", typeof(AxesCollection));
        public static readonly DependencyProperty AxisYProperty = Register("AxisY", typeof(AxesCollection));

        private const double ColumnPadding = 0.8;
        private const double MaxColumnWidth = 50;
        private static readonly Brush SeparatorBrush = CreateSeparatorBrush();

        private readonly ChartChildren seriesChildren;
        private readonly ChartChildren axisXChildren;
        private readonly ChartChildren axisYChildren;

        public CartesianChart()
        {
            seriesChildren = new ChartChildren(AddLogicalChild, RemoveLogicalChild, this);
            axisXChildren = new ChartChildren(AddLogicalChild, RemoveLogicalChild, this);
            axisYChildren = new ChartChildren(AddLogicalChild, RemoveLogicalChild, this);
            SetCurrentValue(SeriesProperty, new SeriesCollection());
            SetCurrentValue(AxisXProperty, new AxesCollection());
            SetCurrentValue(AxisYProperty, new AxesCollection());
            Loaded += (sender, e) => ReleaseChildren(false);
            Unloaded += (sender, e) => ReleaseChildren(true);
        }

        private static DependencyProperty Register(string name, Type type)
        {
            return DependencyProperty.Register(name, type, typeof(CartesianChart), new FrameworkPropertyMetadata(null, OnChildrenChanged));
        }

        /// <summary>描く系列</summary>
        public SeriesCollection Series { get { return (SeriesCollection)GetValue(SeriesProperty); } set { SetValue(SeriesProperty, value); } }

        /// <summary>横軸 (先頭を使う)</summary>
        public AxesCollection AxisX { get { return (AxesCollection)GetValue(AxisXProperty); } set { SetValue(AxisXProperty, value); } }

        /// <summary>縦軸 (系列の ScalesYAt の位置のものを使う。0 は左、1 以降は右に目盛りを書く)</summary>
        public AxesCollection AxisY { get { return (AxesCollection)GetValue(AxisYProperty); } set { SetValue(AxisYProperty, value); } }

        protected override IEnumerator LogicalChildren
        {
            get { return seriesChildren.Concat(axisXChildren).Concat(axisYChildren).GetEnumerator(); }
        }

        private static void OnChildrenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (CartesianChart)d;
            var children = e.Property == SeriesProperty ? chart.seriesChildren : e.Property == AxisXProperty ? chart.axisXChildren : chart.axisYChildren;
            children.Replace(e.NewValue);
        }

        private void ReleaseChildren(bool release)
        {
            foreach (var children in new[] { seriesChildren, axisXChildren, axisYChildren })
            {
                if (release)
                {
                    children.Release();
                }
                else
                {
                    children.Adopt();
                }
            }

            foreach (var axis in Axes(AxisX).Concat(Axes(AxisY)))
            {
                axis.ReleaseChildren(release);
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(double.IsInfinity(constraint.Width) ? 300 : constraint.Width, double.IsInfinity(constraint.Height) ? 200 : constraint.Height);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return arrangeBounds;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            InvalidateVisual();
        }

        private static IEnumerable<Axis> Axes(AxesCollection axes)
        {
            return axes != null ? axes.Where(a => a != null) : Enumerable.Empty<Axis>();
        }

        /// <summary>描く一つの系列と、その点</summary>
        private sealed class Plot
        {
            public Series Series;
            public List<ChartPoint> Points;
            public int AxisIndex;
            public int Slot;
            public double[] StackFrom;
            public double[] StackTo;
        }

        /// <summary>一つの軸の範囲と変換</summary>
        private sealed class Scale
        {
            public Axis Axis;
            public double Min = double.PositiveInfinity;
            public double Max = double.NegativeInfinity;
            public double Step;
            public double From;
            public double Length;
            public bool Vertical;

            public void Include(double value)
            {
                Min = Math.Min(Min, value);
                Max = Math.Max(Max, value);
            }

            public double ToPixel(double value)
            {
                double ratio = (value - Min) / (Max - Min);
                return Vertical ? From + Length - ratio * Length : From + ratio * Length;
            }

            public IEnumerable<double> Ticks()
            {
                double first = Math.Ceiling(Min / Step - 1e-9) * Step;
                for (int i = 0; i < 1000; i++)
                {
                    double value = first + i * Step;
                    if (value > Max + Step * 1e-9)
                    {
                        yield break;
                    }

                    yield return value;
                }
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            var size = RenderSize;
            if (Background != null)
            {
                dc.DrawRectangle(Background, null, new Rect(size));
            }

            if (size.Width < 20 || size.Height < 20)
            {
                return;
            }

            var plots = ReadPlots();
            int slots = plots.Where(p => p.Series is ColumnSeries).Count() + (plots.Any(p => p.Series is StackedColumnSeries) ? 1 : 0);

            // 範囲
            var axesY = Axes(AxisY).ToList();
            // Only the first X axis is used, and a series' ScalesXAt is ignored. LiveCharts
            // instead maps each series to AxisX[ScalesXAt], so several X axes can scale different
            // series there.
            var x = new Scale { Axis = Axes(AxisX).FirstOrDefault() };
            var ys = Enumerable.Range(0, Math.Max(1, Math.Max(axesY.Count, plots.Select(p => p.AxisIndex + 1).DefaultIfEmpty(0).Max())))
                .Select(i => new Scale { Axis = i < axesY.Count ? axesY[i] : null, Vertical = true }).ToList();
            foreach (var plot in plots)
            {
                var y = ys[plot.AxisIndex];
                bool isColumn = plot.Series is ColumnSeries || plot.Series is StackedColumnSeries;
                for (int i = 0; i < plot.Points.Count; i++)
                {
                    var point = plot.Points[i];
                    x.Include(isColumn ? point.X - 0.5 : point.X);
                    x.Include(isColumn ? point.X + 0.5 : point.X);
                    y.Include(plot.StackTo != null ? plot.StackTo[i] : point.Y);
                    y.Include(plot.StackFrom != null ? plot.StackFrom[i] : isColumn ? 0 : point.Y);
                }
            }

            double fontHeight = Text("0", Foreground, FontSize).Height;
            double top = 10;
            double bottom = size.Height - fontHeight - 8 - (string.IsNullOrEmpty(x.Axis?.Title) ? 0 : fontHeight + 4);
            foreach (var y in ys)
            {
                y.From = top;
                y.Length = Math.Max(1, bottom - top);
                SetRange(y, true, y.Length / (fontHeight * 2.5));
            }

            // 縦軸の目盛りの文字の幅で左右の余白を決める
            double[] labelWidths = ys.Select(y => y.Ticks().Select(v => Text(Format(y.Axis, v), Foreground, FontSize).Width).DefaultIfEmpty(0).Max()).ToArray();
            double left = labelWidths[0] + 8 + (string.IsNullOrEmpty(ys[0].Axis?.Title) ? 0 : fontHeight + 4);
            double right = size.Width - 10 - (ys.Count > 1 ? labelWidths[1] + 8 + (string.IsNullOrEmpty(ys[1].Axis?.Title) ? 0 : fontHeight + 4) : 0);
            x.From = left;
            x.Length = Math.Max(1, right - left);
            double xLabelWidth = x.Axis?.Labels != null ? x.Axis.Labels.Select(l => Text(l ?? string.Empty, Foreground, FontSize).Width).DefaultIfEmpty(0).Max() : Text(Format(x.Axis, x.Max), Foreground, FontSize).Width;
            SetRange(x, false, x.Length / (xLabelWidth + 12));

            var area = new Rect(left, top, x.Length, ys[0].Length);
            DrawAxes(dc, x, ys, area, fontHeight);

            dc.PushClip(new RectangleGeometry(Rect.Inflate(area, 6, 6)));
            foreach (var plot in plots)
            {
                DrawPlot(dc, plot, x, ys[plot.AxisIndex], slots);
            }

            DrawSections(dc, x, ys, area);
            dc.Pop();

            foreach (var plot in plots.Where(p => p.Series.DataLabels))
            {
                DrawDataLabels(dc, plot, x, ys[plot.AxisIndex]);
            }
        }

        /// <summary>系列の点を読み、棒の位置と積み上げを決める</summary>
        private List<Plot> ReadPlots()
        {
            var collection = Series;
            var plots = new List<Plot>();
            if (collection == null)
            {
                return plots;
            }

            var visible = collection.OfType<Series>().Where(s => s.Visibility == Visibility.Visible).ToList();
            int slot = 0;
            int stackSlot = visible.OfType<ColumnSeries>().Count();
            var stackTops = new Dictionary<Tuple<int, double, bool>, double>();
            foreach (var series in visible)
            {
                var plot = new Plot
                {
                    Series = series,
                    Points = ChartPoints.Read(series.Values, collection.Configuration),
                    AxisIndex = Math.Max(0, series.ScalesYAt),
                };

                if (series is ColumnSeries)
                {
                    plot.Slot = slot++;
                }
                else if (series is StackedColumnSeries)
                {
                    // 同じ縦軸・同じ位置の値を、正は上へ負は下へ積む
                    plot.Slot = stackSlot;
                    plot.StackFrom = new double[plot.Points.Count];
                    plot.StackTo = new double[plot.Points.Count];
                    for (int i = 0; i < plot.Points.Count; i++)
                    {
                        var key = Tuple.Create(plot.AxisIndex, plot.Points[i].X, plot.Points[i].Y >= 0);
                        double from;
                        stackTops.TryGetValue(key, out from);
                        plot.StackFrom[i] = from;
                        plot.StackTo[i] = from + plot.Points[i].Y;
                        stackTops[key] = plot.StackTo[i];
                    }
                }

                plots.Add(plot);
            }

            return plots;
        }

        /// <summary>軸の範囲 (MinValue/MaxValue が無ければ値から) と目盛りの間隔を決める</summary>
        private static void SetRange(Scale scale, bool roundToStep, double maxTicks)
        {
            double setMin = scale.Axis?.MinValue ?? double.NaN;
            double setMax = scale.Axis?.MaxValue ?? double.NaN;
            if (double.IsInfinity(scale.Min))
            {
                scale.Min = 0;
                scale.Max = 1;
            }

            if (!double.IsNaN(setMin))
            {
                scale.Min = setMin;
            }

            if (!double.IsNaN(setMax))
            {
                scale.Max = setMax;
            }

            if (scale.Max <= scale.Min)
            {
                double pad = scale.Min == 0 ? 1 : Math.Abs(scale.Min) * 0.1;
                if (double.IsNaN(setMin))
                {
                    scale.Min -= pad;
                }

                scale.Max = scale.Min + 2 * pad;
            }

            double step = scale.Axis?.Separator != null ? scale.Axis.Separator.Step : double.NaN;
            if (double.IsNaN(step) || step <= 0)
            {
                step = NiceStep((scale.Max - scale.Min) / Math.Max(1, Math.Floor(maxTicks)));
                if (scale.Axis?.Labels != null)
                {
                    step = Math.Max(1, Math.Ceiling(step));
                }
            }

            scale.Step = step;
            if (roundToStep && double.IsNaN(setMin))
            {
                scale.Min = Math.Floor(scale.Min / step + 1e-9) * step;
            }

            if (roundToStep && double.IsNaN(setMax))
            {
                scale.Max = Math.Ceiling(scale.Max / step - 1e-9) * step;
            }
        }

        /// <summary>1, 2, 5 × 10^n のうち range 以上で最小のもの</summary>
        private static double NiceStep(double range)
        {
            if (range <= 0 || double.IsNaN(range) || double.IsInfinity(range))
            {
                return 1;
            }

            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(range)));
            double ratio = range / magnitude;
            return (ratio <= 1 ? 1 : ratio <= 2 ? 2 : ratio <= 5 ? 5 : 10) * magnitude;
        }

        private static string Format(Axis axis, double value)
        {
            return axis != null ? axis.Format(value) : value.ToString("G6", CultureInfo.CurrentCulture);
        }

        /// <summary>目盛り線、目盛りの文字、軸の題</summary>
        private void DrawAxes(DrawingContext dc, Scale x, List<Scale> ys, Rect area, double fontHeight)
        {
            var xPen = SeparatorPen(x.Axis);
            foreach (double value in x.Ticks())
            {
                double px = x.ToPixel(value);
                if (xPen != null)
                {
                    dc.DrawLine(xPen, new Point(px, area.Top), new Point(px, area.Bottom));
                }

                var text = Text(Format(x.Axis, value), Foreground, FontSize);
                dc.DrawText(text, new Point(px - text.Width / 2, area.Bottom + 4));
            }

            if (!string.IsNullOrEmpty(x.Axis?.Title))
            {
                var title = Text(x.Axis.Title, Foreground, FontSize);
                dc.DrawText(title, new Point(area.Left + (area.Width - title.Width) / 2, area.Bottom + fontHeight + 8));
            }

            // Only the first two vertical axes get ticks and labels, and their side is fixed by
            // index: 0 on the left, 1 on the right, and any further axis is scaled but not drawn.
            // In LiveCharts every axis is drawn, and its side comes from its Position property.
            for (int i = 0; i < ys.Count && i < 2; i++)
            {
                var y = ys[i];
                var yPen = i == 0 ? SeparatorPen(y.Axis) : null;
                double edge = i == 0 ? area.Left - 4 : area.Right + 4;
                double titleEdge = edge;
                foreach (double value in y.Ticks())
                {
                    double py = y.ToPixel(value);
                    if (yPen != null)
                    {
                        dc.DrawLine(yPen, new Point(area.Left, py), new Point(area.Right, py));
                    }

                    var text = Text(Format(y.Axis, value), Foreground, FontSize);
                    double tx = i == 0 ? edge - text.Width : edge;
                    dc.DrawText(text, new Point(tx, py - text.Height / 2));
                    titleEdge = i == 0 ? Math.Min(titleEdge, tx) : Math.Max(titleEdge, tx + text.Width);
                }

                if (!string.IsNullOrEmpty(y.Axis?.Title))
                {
                    // 縦書き (90 度回す)
                    var title = Text(y.Axis.Title, Foreground, FontSize);
                    double cx = i == 0 ? titleEdge - 4 - title.Height / 2 : titleEdge + 4 + title.Height / 2;
                    double cy = area.Top + area.Height / 2;
                    dc.PushTransform(new RotateTransform(-90, cx, cy));
                    dc.DrawText(title, new Point(cx - title.Width / 2, cy - title.Height / 2));
                    dc.Pop();
                }
            }
        }

        private static Pen SeparatorPen(Axis axis)
        {
            var separator = axis?.Separator;
            if (separator == null)
            {
                return new Pen(SeparatorBrush, 1);
            }

            return separator.IsEnabled && separator.StrokeThickness > 0 ? new Pen(separator.Stroke ?? SeparatorBrush, separator.StrokeThickness) : null;
        }

        private void DrawPlot(DrawingContext dc, Plot plot, Scale x, Scale y, int slots)
        {
            var series = plot.Series;
            var pen = series.Stroke != null && series.StrokeThickness > 0 ? new Pen(series.Stroke, series.StrokeThickness) : null;
            if (pen != null && series.StrokeDashArray != null)
            {
                pen.DashStyle = new DashStyle(series.StrokeDashArray, 0);
            }

            var points = plot.Points.Select(p => new Point(x.ToPixel(p.X), y.ToPixel(p.Y))).ToList();
            double zero = y.ToPixel(Math.Max(y.Min, Math.Min(y.Max, 0)));
            if (series is LineSeries line)
            {
                if (points.Count > 1)
                {
                    if (line.Fill != null)
                    {
                        var area = points.Concat(new[] { new Point(points[points.Count - 1].X, zero), new Point(points[0].X, zero) }).ToList();
                        dc.DrawGeometry(line.Fill, null, Polyline(area, true));
                    }

                    if (pen != null)
                    {
                        // The line joins the points with straight segments. LiveCharts curves a
                        // LineSeries according to its LineSmoothness, so identical data can look
                        // smoother there.
                        dc.DrawGeometry(null, pen, Polyline(points, false));
                    }
                }

                if (line.PointGeometry != null && line.PointGeometrySize > 0)
                {
                    var pointPen = series.Stroke != null ? new Pen(series.Stroke, Math.Max(1, series.StrokeThickness)) : null;
                    foreach (var point in points)
                    {
                        DrawShape(dc, line.PointGeometry, point, line.PointGeometrySize, line.PointForeground, pointPen);
                    }
                }
            }
            else if (series is ColumnSeries || series is StackedColumnSeries)
            {
                double unit = Math.Abs(x.ToPixel(1) - x.ToPixel(0));
                double slotWidth = Math.Min(unit * ColumnPadding, MaxColumnWidth * Math.Max(1, slots));
                double barWidth = slotWidth / Math.Max(1, slots);
                for (int i = 0; i < plot.Points.Count; i++)
                {
                    double from = plot.StackFrom != null ? y.ToPixel(plot.StackFrom[i]) : zero;
                    double to = plot.StackTo != null ? y.ToPixel(plot.StackTo[i]) : points[i].Y;
                    double barLeft = points[i].X - slotWidth / 2 + plot.Slot * barWidth;
                    dc.DrawRectangle(series.Fill, pen, new Rect(new Point(barLeft, from), new Point(barLeft + barWidth, to)));
                }
            }
            else if (series is ScatterSeries scatter)
            {
                double minWeight = plot.Points.Select(p => p.Weight).DefaultIfEmpty(0).Min();
                double maxWeight = plot.Points.Select(p => p.Weight).DefaultIfEmpty(0).Max();
                for (int i = 0; i < points.Count; i++)
                {
                    double ratio = maxWeight > minWeight ? (plot.Points[i].Weight - minWeight) / (maxWeight - minWeight) : 1;
                    double diameter = scatter.MinPointShapeDiameter + ratio * (scatter.MaxPointShapeDiameter - scatter.MinPointShapeDiameter);
                    DrawShape(dc, scatter.PointGeometry ?? DefaultGeometries.Circle, points[i], diameter, scatter.Fill, pen);
                }
            }
        }

        /// <summary>各点の値の文字</summary>
        private void DrawDataLabels(DrawingContext dc, Plot plot, Scale x, Scale y)
        {
            var series = plot.Series;
            for (int i = 0; i < plot.Points.Count; i++)
            {
                var point = plot.Points[i];
                double top = y.ToPixel(plot.StackTo != null ? plot.StackTo[i] : point.Y);
                var text = Text(Format(y.Axis, point.Y), series.Foreground ?? Foreground, series.FontSize);
                dc.DrawText(text, new Point(x.ToPixel(point.X) - text.Width / 2, top - text.Height - 4));
            }
        }

        /// <summary>軸のセクション (値の位置の線と、その値の文字)</summary>
        private void DrawSections(DrawingContext dc, Scale x, List<Scale> ys, Rect area)
        {
            foreach (var scale in new[] { x }.Concat(ys).Where(s => s.Axis?.Sections != null))
            {
                foreach (var section in scale.Axis.Sections.Where(s => s != null && s.Visibility == Visibility.Visible))
                {
                    // A section is drawn only as a line at its Value, with an optional label.
                    // LiveCharts' AxisSection can also span a SectionWidth and fill that band with
                    // its Fill brush.
                    double position = scale.ToPixel(section.Value);
                    var start = scale.Vertical ? new Point(area.Left, position) : new Point(position, area.Top);
                    var end = scale.Vertical ? new Point(area.Right, position) : new Point(position, area.Bottom);
                    if (section.Stroke != null && section.StrokeThickness > 0)
                    {
                        dc.DrawLine(new Pen(section.Stroke, section.StrokeThickness), start, end);
                    }

                    if (section.DataLabel)
                    {
                        var text = Text(scale.Axis.Format(section.Value), Foreground, FontSize);
                        var at = scale.Vertical ? new Point(area.Left + 2, position - text.Height) : new Point(position - text.Width / 2, area.Top);
                        dc.DrawText(text, at);
                    }
                }
            }
        }

        private static Geometry Polyline(List<Point> points, bool closed)
        {
            var geometry = new StreamGeometry();
            using (var context = geometry.Open())
            {
                context.BeginFigure(points[0], closed, closed);
                context.PolyLineTo(points.Skip(1).ToList(), true, false);
            }

            geometry.Freeze();
            return geometry;
        }

        /// <summary>形 geometry を大きさ size にして center に描く</summary>
        private static void DrawShape(DrawingContext dc, Geometry geometry, Point center, double size, Brush fill, Pen pen)
        {
            var bounds = geometry.Bounds;
            if (bounds.IsEmpty || size <= 0)
            {
                return;
            }

            double scale = size / Math.Max(Math.Max(bounds.Width, bounds.Height), 1e-9);
            var matrix = Matrix.Identity;
            matrix.Translate(-(bounds.Left + bounds.Width / 2), -(bounds.Top + bounds.Height / 2));
            matrix.Scale(scale, scale);
            matrix.Translate(center.X, center.Y);
            var shape = new GeometryGroup { Transform = new MatrixTransform(matrix) };
            shape.Children.Add(geometry);
            dc.DrawGeometry(fill, pen, shape);
        }

        private FormattedText Text(string text, Brush brush, double fontSize)
        {
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize, brush ?? Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }

        private static Brush CreateSeparatorBrush()
        {
            var brush = new SolidColorBrush(Color.FromArgb(0x40, 0x80, 0x80, 0x80));
            brush.Freeze();
            return brush;
        }
    }
}
