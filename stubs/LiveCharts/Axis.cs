// Stand-in for LiveCharts.Wpf 0.9 (not served by NuGet): axes, their separators and sections (lines drawn at a value).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// 軸。範囲 (MinValue/MaxValue、NaN なら値から)、目盛りの文字 (Labels か LabelFormatter)、題、セクション。
    /// </summary>
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty TitleProperty = Register("Title", typeof(string), null);
        public static readonly DependencyProperty LabelsProperty = Register("Labels", typeof(IList<string>), null);
        public static readonly DependencyProperty LabelFormatterProperty = Register("LabelFormatter", typeof(Func<double, string>), null);
        public static readonly DependencyProperty MinValueProperty = Register("MinValue", typeof(double), double.NaN);
        public static readonly DependencyProperty MaxValueProperty = Register("MaxValue", typeof(double), double.NaN);
        public static readonly DependencyProperty SectionsProperty = DependencyProperty.Register("Sections", typeof(SectionsCollection), typeof(Axis), new FrameworkPropertyMetadata(null, OnChildrenChanged));
        public static readonly DependencyProperty SeparatorProperty = DependencyProperty.Register("Separator", typeof(Separator), typeof(Axis), new FrameworkPropertyMetadata(null, OnChildrenChanged));

        private readonly ChartChildren sections;
        private readonly ChartChildren separator;

        public Axis()
        {
            sections = new ChartChildren(AddLogicalChild, RemoveLogicalChild, this);
            separator = new ChartChildren(AddLogicalChild, RemoveLogicalChild, this);
            SetCurrentValue(SectionsProperty, new SectionsCollection());
        }

        private static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(Axis), new FrameworkPropertyMetadata(defaultValue, ChartRedraw.OnChanged));
        }

        /// <summary>軸の題</summary>
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }

        /// <summary>目盛りの文字 (値 i に Labels[i])</summary>
        public IList<string> Labels { get { return (IList<string>)GetValue(LabelsProperty); } set { SetValue(LabelsProperty, value); } }

        /// <summary>目盛りの値を文字にする</summary>
        public Func<double, string> LabelFormatter { get { return (Func<double, string>)GetValue(LabelFormatterProperty); } set { SetValue(LabelFormatterProperty, value); } }

        public double MinValue { get { return (double)GetValue(MinValueProperty); } set { SetValue(MinValueProperty, value); } }

        public double MaxValue { get { return (double)GetValue(MaxValueProperty); } set { SetValue(MaxValueProperty, value); } }

        /// <summary>軸の値の位置に引く線</summary>
        public SectionsCollection Sections { get { return (SectionsCollection)GetValue(SectionsProperty); } set { SetValue(SectionsProperty, value); } }

        /// <summary>目盛りの間隔と目盛り線</summary>
        public Separator Separator { get { return (Separator)GetValue(SeparatorProperty); } set { SetValue(SeparatorProperty, value); } }

        protected override IEnumerator LogicalChildren
        {
            get { return sections.Concat(separator).GetEnumerator(); }
        }

        /// <summary>グラフが Unloaded/Loaded になったとき、セクションを手放す/戻す</summary>
        internal void ReleaseChildren(bool release)
        {
            foreach (var children in new[] { sections, separator })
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
        }

        /// <summary>目盛りの値の文字</summary>
        internal string Format(double value)
        {
            var labels = Labels;
            if (labels != null)
            {
                int index = (int)Math.Round(value);
                return Math.Abs(value - index) < 1e-9 && index >= 0 && index < labels.Count ? labels[index] : string.Empty;
            }

            var formatter = LabelFormatter;
            return formatter != null ? formatter(value) : value.ToString("G6", CultureInfo.CurrentCulture);
        }

        private static void OnChildrenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var axis = (Axis)d;
            (e.Property == SectionsProperty ? axis.sections : axis.separator).Replace(e.NewValue);
        }
    }

    /// <summary>軸の一覧 (CartesianChart.AxisX / AxisY)</summary>
    public class AxesCollection : ObservableCollection<Axis>
    {
    }

    /// <summary>
    /// 目盛りの間隔 (Step、NaN なら自動) と目盛り線。IsEnabled が false なら線を引かない。
    /// </summary>
    public class Separator : FrameworkElement
    {
        public static readonly DependencyProperty StepProperty = Register("Step", typeof(double), double.NaN);
        public static readonly DependencyProperty StrokeProperty = Register("Stroke", typeof(Brush), null);
        public static readonly DependencyProperty StrokeThicknessProperty = Register("StrokeThickness", typeof(double), 1.0);

        private static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(Separator), new FrameworkPropertyMetadata(defaultValue, ChartRedraw.OnChanged));
        }

        public double Step { get { return (double)GetValue(StepProperty); } set { SetValue(StepProperty, value); } }

        public Brush Stroke { get { return (Brush)GetValue(StrokeProperty); } set { SetValue(StrokeProperty, value); } }

        public double StrokeThickness { get { return (double)GetValue(StrokeThicknessProperty); } set { SetValue(StrokeThicknessProperty, value); } }
    }

    /// <summary>
    /// 軸の値 Value の位置に引く線。DataLabel が true なら値の文字を添える。
    /// </summary>
    public class AxisSection : FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty = Register("Value", typeof(double), 0.0);
        public static readonly DependencyProperty StrokeProperty = Register("Stroke", typeof(Brush), null);
        public static readonly DependencyProperty StrokeThicknessProperty = Register("StrokeThickness", typeof(double), 0.0);
        public static readonly DependencyProperty DataLabelProperty = Register("DataLabel", typeof(bool), false);

        private static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(AxisSection), new FrameworkPropertyMetadata(defaultValue, ChartRedraw.OnChanged));
        }

        public double Value { get { return (double)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }

        public Brush Stroke { get { return (Brush)GetValue(StrokeProperty); } set { SetValue(StrokeProperty, value); } }

        public double StrokeThickness { get { return (double)GetValue(StrokeThicknessProperty); } set { SetValue(StrokeThicknessProperty, value); } }

        /// <summary>値の文字を添えるか</summary>
        public bool DataLabel { get { return (bool)GetValue(DataLabelProperty); } set { SetValue(DataLabelProperty, value); } }

        /// <summary>アニメーションしない (この代替は元々アニメーションしない)</summary>
        public bool DisableAnimations { get; set; }
    }

    /// <summary>セクションの一覧 (Axis.Sections)</summary>
    public class SectionsCollection : ObservableCollection<AxisSection>
    {
    }
}
