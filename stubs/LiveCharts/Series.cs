// Stand-in for LiveCharts.Wpf 0.9 (not served by NuGet): the series kinds (line, column, stacked column, scatter).
// A series only holds its data and look; CartesianChart draws it. LineSmoothness and DataLabelsTemplate are kept
// but not used: lines are drawn straight and data labels as plain text.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Definitions.Series
{
    /// <summary>SeriesCollection に入る系列</summary>
    public interface ISeriesView
    {
        IChartValues Values { get; set; }
    }
}

namespace LiveCharts.Wpf
{
    /// <summary>
    /// 系列の基底。値と見た目を持つ。
    /// </summary>
    public abstract class Series : FrameworkElement, ISeriesView
    {
        public static readonly DependencyProperty TitleProperty = Register("Title", typeof(string), null);
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register("Values", typeof(IChartValues), typeof(Series), new FrameworkPropertyMetadata(null, OnValuesChanged));
        public static readonly DependencyProperty FillProperty = Register("Fill", typeof(Brush), null);
        public static readonly DependencyProperty StrokeProperty = Register("Stroke", typeof(Brush), null);
        public static readonly DependencyProperty StrokeThicknessProperty = Register("StrokeThickness", typeof(double), 2.0);
        public static readonly DependencyProperty StrokeDashArrayProperty = Register("StrokeDashArray", typeof(DoubleCollection), null);
        public static readonly DependencyProperty PointGeometryProperty = Register("PointGeometry", typeof(Geometry), DefaultGeometries.Circle);
        public static readonly DependencyProperty FontSizeProperty = Register("FontSize", typeof(double), 10.0);
        public static readonly DependencyProperty ForegroundProperty = Register("Foreground", typeof(Brush), null);
        public static readonly DependencyProperty DataLabelsProperty = Register("DataLabels", typeof(bool), false);
        public static readonly DependencyProperty DataLabelsTemplateProperty = Register("DataLabelsTemplate", typeof(DataTemplate), null);
        public static readonly DependencyProperty ScalesYAtProperty = Register("ScalesYAt", typeof(int), 0);

        internal static DependencyProperty Register(string name, System.Type type, object defaultValue, System.Type owner = null)
        {
            return DependencyProperty.Register(name, type, owner ?? typeof(Series), new FrameworkPropertyMetadata(defaultValue, ChartRedraw.OnChanged));
        }

        /// <summary>系列名</summary>
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        /// <summary>描く値</summary>
        public IChartValues Values { get { return (IChartValues)GetValue(ValuesProperty); } set { SetValue(ValuesProperty, value); } }

        /// <summary>塗り (線なら線の下、棒なら棒、散布図なら点)</summary>
        public Brush Fill { get { return (Brush)GetValue(FillProperty); } set { SetValue(FillProperty, value); } }

        /// <summary>線の色</summary>
        public Brush Stroke { get { return (Brush)GetValue(StrokeProperty); } set { SetValue(StrokeProperty, value); } }

        public double StrokeThickness { get { return (double)GetValue(StrokeThicknessProperty); } set { SetValue(StrokeThicknessProperty, value); } }

        /// <summary>点線の間隔 (null なら実線)</summary>
        public DoubleCollection StrokeDashArray { get { return (DoubleCollection)GetValue(StrokeDashArrayProperty); } set { SetValue(StrokeDashArrayProperty, value); } }

        /// <summary>点の形 (null なら点を描かない)</summary>
        public Geometry PointGeometry { get { return (Geometry)GetValue(PointGeometryProperty); } set { SetValue(PointGeometryProperty, value); } }

        /// <summary>データラベルの文字の大きさ</summary>
        public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }

        /// <summary>データラベルの文字の色</summary>
        public Brush Foreground { get { return (Brush)GetValue(ForegroundProperty); } set { SetValue(ForegroundProperty, value); } }

        /// <summary>各点に値を書くか</summary>
        public bool DataLabels { get { return (bool)GetValue(DataLabelsProperty); } set { SetValue(DataLabelsProperty, value); } }

        /// <summary>
        /// LiveCharts builds each data label from this template; this stub stores it but always
        /// writes labels as plain text.
        /// </summary>
        public DataTemplate DataLabelsTemplate { get { return (DataTemplate)GetValue(DataLabelsTemplateProperty); } set { SetValue(DataLabelsTemplateProperty, value); } }

        /// <summary>使う縦軸 (AxisY の位置)</summary>
        public int ScalesYAt { get { return (int)GetValue(ScalesYAtProperty); } set { SetValue(ScalesYAtProperty, value); } }

        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (Series)d;
            if (e.OldValue is INotifyCollectionChanged oldValues)
            {
                oldValues.CollectionChanged -= series.OnValuesCollectionChanged;
            }

            if (e.NewValue is INotifyCollectionChanged newValues)
            {
                newValues.CollectionChanged += series.OnValuesCollectionChanged;
            }

            ChartRedraw.OnChanged(d, e);
        }

        private void OnValuesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ChartRedraw.Request(this);
        }
    }

    /// <summary>折れ線</summary>
    public class LineSeries : Series
    {
        public static readonly DependencyProperty LineSmoothnessProperty = Register("LineSmoothness", typeof(double), 0.7, typeof(LineSeries));
        public static readonly DependencyProperty PointGeometrySizeProperty = Register("PointGeometrySize", typeof(double), 8.0, typeof(LineSeries));
        public static readonly DependencyProperty PointForegroundProperty = Register("PointForeground", typeof(Brush), Brushes.White, typeof(LineSeries));

        /// <summary>
        /// LiveCharts bends the line through its points by this amount, where 0 gives straight
        /// segments; this stub stores the value but draws every line straight.
        /// </summary>
        public double LineSmoothness { get { return (double)GetValue(LineSmoothnessProperty); } set { SetValue(LineSmoothnessProperty, value); } }

        /// <summary>点の大きさ (0 なら点を描かない)</summary>
        public double PointGeometrySize { get { return (double)GetValue(PointGeometrySizeProperty); } set { SetValue(PointGeometrySizeProperty, value); } }

        /// <summary>点の塗り</summary>
        public Brush PointForeground { get { return (Brush)GetValue(PointForegroundProperty); } set { SetValue(PointForegroundProperty, value); } }
    }

    /// <summary>棒 (x は値の位置)</summary>
    public class ColumnSeries : Series
    {
    }

    /// <summary>積み上げ棒 (同じ位置の値を積む)</summary>
    public class StackedColumnSeries : Series
    {
        /// <summary>
        /// LiveCharts also has StackMode.Percentage, which stacks each value as a share of its
        /// column total; the StackMode enum here has only Values, so Percentage cannot be chosen.
        /// </summary>
        public static readonly DependencyProperty StackModeProperty = Register("StackMode", typeof(StackMode), StackMode.Values, typeof(StackedColumnSeries));

        public StackMode StackMode { get { return (StackMode)GetValue(StackModeProperty); } set { SetValue(StackModeProperty, value); } }
    }

    /// <summary>散布図 (点の大きさは重みで Min～MaxPointShapeDiameter)</summary>
    public class ScatterSeries : Series
    {
        public static readonly DependencyProperty MinPointShapeDiameterProperty = Register("MinPointShapeDiameter", typeof(double), 10.0, typeof(ScatterSeries));
        public static readonly DependencyProperty MaxPointShapeDiameterProperty = Register("MaxPointShapeDiameter", typeof(double), 15.0, typeof(ScatterSeries));

        public double MinPointShapeDiameter { get { return (double)GetValue(MinPointShapeDiameterProperty); } set { SetValue(MinPointShapeDiameterProperty, value); } }

        public double MaxPointShapeDiameter { get { return (double)GetValue(MaxPointShapeDiameterProperty); } set { SetValue(MaxPointShapeDiameterProperty, value); } }
    }

    /// <summary>点の形</summary>
    public static class DefaultGeometries
    {
        /// <summary>
        /// LiveCharts also offers Square, Diamond, Triangle and Cross geometries beside Circle;
        /// this stub defines Circle only.
        /// </summary>
        public static readonly Geometry Circle = CreateCircle();

        private static Geometry CreateCircle()
        {
            var circle = new EllipseGeometry(new Point(0.5, 0.5), 0.5, 0.5);
            circle.Freeze();
            return circle;
        }
    }
}
