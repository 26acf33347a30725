/*
 * Draws a horizontal value axis with ticks and labels and, above it, one segment per point from
 * StartPoint to EndPoint, with a dot at each end and an optional image centred over it. A change
 * to any dependency property only invalidates the visual, and all the work happens in OnRender.
 * OnRender first fixes the value range and tick step in GetValueRange, then stacks three rows from
 * top to bottom: images, segments and scale. It passes the same x extent and value range to
 * DrawScale and DrawPoint, so ticks and segments line up.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SodaGui.Views.Controls
{
    /// <summary>
    /// 2次元散布図用座標簡易グラフクラス
    /// </summary>
    public class ScatterPlot2D : Control
    {
        /******************************************/

        /// <summary>
        /// 描画時の外部マージン(高さ)
        /// </summary>
        private static double RenderMarginH = 10;
        /// <summary>
        /// 描画時の外部マージン(幅)
        /// </summary>
        private static double RenderMarginW = 32;
        /// <summary>
        /// 描画時の直線の太さ
        /// </summary>
        private static double RenderPointThickness = 2;
        /// <summary>
        /// 描画時の直線終端の〇の大きさ
        /// </summary>
        private static double RenderPointSize = 4;
        /// <summary>
        /// 描画時の目盛り(基準)の線の太さ
        /// </summary>
        private static double RenderBaseScaleThickness = 2;
        /// <summary>
        /// 描画時の目盛りの線の太さ
        /// </summary>
        private static double RenderScaleThickness = 1;
        /// <summary>
        /// 描画時の目盛りの高さ
        /// </summary>
        private static double RenderScalePointHeight = 5;
        /// <summary>
        /// 描画時の目盛りの想定目盛り数
        /// </summary>
        private static double RenderDefScalePointCount = 10;

        /******************************************/

        /// <summary>
        /// グラフ値の取りうる最小値.
        /// </summary>
        public double MinValue
        {
            // NaN, the default, makes GetValueRange use the smallest StartPoint of Points instead,
            // or 0 when there are no points.
            set { this.SetValue(MinValueProperty, value); }
            get { return (double)this.GetValue(MinValueProperty); }
        }
        /// <summary>
        /// MinValue 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(
        "MinValue", typeof(double), typeof(ScatterPlot2D),
        new PropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// グラフ値の取りうる最大値.
        /// </summary>
        public double MaxValue
        {
            // NaN, the default, makes GetValueRange use the largest EndPoint of Points instead, or
            // 100 when there are no points.
            set { this.SetValue(MaxValueProperty, value); }
            get { return (double)this.GetValue(MaxValueProperty); }
        }
        /// <summary>
        /// MaxValue 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(
        "MaxValue", typeof(double), typeof(ScatterPlot2D),
        new PropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// グラフ値の取りうる値の目盛数.
        /// </summary>
        public double ScalePointCount
        {
            // This is the target number of tick steps, and NaN (the default) or 0 falls back to
            // RenderDefScalePointCount. It is only a target: the step actually used is 1, 2, 5 or
            // 10 times a power of ten, whichever gives a step count closest to it.
            set { this.SetValue(ScalePointCountProperty, value); }
            get { return (double)this.GetValue(ScalePointCountProperty); }
        }
        /// <summary>
        /// ScalePointCount 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty ScalePointCountProperty =
            DependencyProperty.Register(
        "ScalePointCount", typeof(double), typeof(ScatterPlot2D),
        new PropertyMetadata(double.NaN, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// 目盛の単位を単位表示するかを指定する
        /// </summary>
        public bool ShowScaleLabelUnit
        {
            // When true, labels go through ValueToUnitString, which gives values of 1000 or more a
            // K, M, G or T suffix; otherwise each value is printed in full.
            set { this.SetValue(ShowScaleLabelUnitProperty, value); }
            get { return (bool)this.GetValue(ShowScaleLabelUnitProperty); }
        }
        /// <summary>
        /// ShowScaleLabelUnit 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty ShowScaleLabelUnitProperty =
            DependencyProperty.Register(
        "ShowScaleLabelUnit", typeof(bool), typeof(ScatterPlot2D),
        new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// 描画用座標値.
        /// </summary>
        public ScatterPlot2DPointCollection Points
        {
            // Null draws only the scale. To redraw, assign a new collection: adding to the list
            // already assigned does not change the property value, so OnPropertyChanged is not
            // called.
            get { return (ScatterPlot2DPointCollection)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }
        /// <summary>
        /// Points 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register(
        "Points", typeof(ScatterPlot2DPointCollection), typeof(ScatterPlot2D),
        new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged)));

        /// <summary>
        /// 初期化
        /// </summary>
        static ScatterPlot2D()
        {
            //  DefaultStyleKeyプロパティをオーバーライドする
            //  これをしないと、スタイルの自動適用がされない
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(ScatterPlot2D),
                new FrameworkPropertyMetadata(typeof(ScatterPlot2D)));
        }

        /// <summary>
        /// グラフ描画処理
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Any exception during layout or drawing is only logged with its stack trace, and the
            // frame keeps whatever was drawn before the exception.
            try
            {
                // デフォルトのレンダリング処理を実行する。
                base.OnRender(drawingContext);

                // With both bounds NaN and no points, this yields 0 to 100 in steps of 10.
                GetValueRange(MinValue, MaxValue, out var minVal, out var maxVal, out var unitVal);

                var baseWidth = this.ActualWidth;
                // The scale and the segments share this x extent, ActualWidth minus 32 on each
                // side, so a given value lands at the same x in both rows.
                var minGpX = RenderMarginW;
                var maxGpX = baseWidth - RenderMarginW;

                // 画像高さは単一の高さに寄せる
                double imgHight = this.GetMaxImageHeight();
                // Rows stack from the top. Images start at 10, the segment row sits 10 below the
                // tallest image (or also at 10 when no point has an image), and the scale sits 10
                // below the segments. For example, a 24-high image puts segments at 44 and the
                // scale at 54.
                var imgGpY = RenderMarginH;
                var ptGpY = imgGpY;
                if (imgHight > 0)
                {
                    ptGpY += imgHight + RenderMarginH;
                }
                var sclGpY = ptGpY + RenderMarginH;

                this.DrawScale(drawingContext, minGpX, maxGpX, sclGpY, minVal, maxVal, unitVal);

                this.DrawPoint(drawingContext, minGpX, maxGpX, imgGpY, ptGpY, minVal, maxVal);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// 最大最小レンジの決定
        /// </summary>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <param name="resMin"></param>
        /// <param name="resMax"></param>
        /// <param name="resUnit"></param>
        private void GetValueRange(double minValue, double maxValue, out double resMin, out double resMax, out double resUnit)
        {
            // These defaults are what the caller gets back if anything below throws, because the
            // out values are only reassigned at the end.
            resMin = 0;
            resMax = 100;
            resUnit = 10;
            try
            {
                double minp = minValue;
                double maxp = maxValue;

                // A NaN bound is taken from the data so that every segment fits: the smallest
                // StartPoint for the minimum and the largest EndPoint for the maximum.
                if (double.IsNaN(minp))
                {
                    minp = 0;
                    if (this.Points != null && Points.Count > 0)
                    {
                        minp = double.MaxValue;
                        foreach (ScatterPlot2DPoint p in Points)
                        {
                            if (minp > p.StartPoint)
                            {
                                minp = p.StartPoint;
                            }
                        }
                    }
                }
                if (double.IsNaN(maxp))
                {
                    maxp = 100;
                    if (this.Points != null && Points.Count > 0)
                    {
                        maxp = double.MinValue;
                        foreach (ScatterPlot2DPoint p in Points)
                        {
                            if (maxp < p.EndPoint)
                            {
                                maxp = p.EndPoint;
                            }
                        }
                    }
                }
                // The bounds are swapped so the range is never negative; for example, MinValue 80
                // with MaxValue 20 becomes 20 to 80.
                if (minp > maxp)
                {
                    var tmpp = minp;
                    minp = maxp;
                    maxp = tmpp;
                }

                var base_pcnt = ScalePointCount;
                if (double.IsNaN(base_pcnt) || base_pcnt == 0)
                {
                    base_pcnt = RenderDefScalePointCount;
                }

                var range = maxp - minp;

                // 数値表示の桁数を決める
                var lg = Math.Log10(range / base_pcnt);
                // lg is the power of ten of the wanted step size. The cast truncates toward zero,
                // so a wanted step of 4.4 (lg about 0.64) uses 10^0, and a negative lg such as
                // -0.5 also rounds up to 0.
                var log_p10 = (int)lg;
                var pw_p10 = Math.Pow(10, lg - log_p10);
                // 1,2,5の数値で可能性の高い目盛数を求める

                int[] check = new int[] { 1, 2, 5, 10 };

                int basestep = 1;
                double diff = double.MaxValue;

                // Each candidate step of 1, 2, 5 or 10 times that power snaps the bounds outward,
                // and the step whose count is nearest the target wins; on a tie, the strict
                // comparison keeps the smaller step. For 3 to 47 with target 10, step 1 gives 44
                // steps, 2 gives 23 (2 to 48), 5 gives 10 (0 to 50) and 10 gives 5, so 5 wins.
                foreach (int evl in check)
                {
                    // 桁を除いた値で検証
                    var d_unit = evl * Math.Pow(10, log_p10);

                    if (d_unit == 0)
                    {
                        continue;
                    }

                    var d_min = (int)(minp / d_unit) * d_unit;
                    var d_max = (int)(Math.Ceiling(maxp / d_unit)) * d_unit;

                    var d_point = (d_max - d_min) / d_unit;

                    var diff_point = this.GetAbsoluteValue(base_pcnt - d_point);

                    if (diff > diff_point)
                    {
                        basestep = evl;
                        diff = diff_point;
                    }
                }

                // In that example the unit is 5 and the result is 0 to 50. Both ends are floored
                // or ceiled to multiples of the unit, so the first and last ticks fall exactly on
                // the ends.
                var unit = basestep * Math.Pow(10, log_p10);

                if (unit != 0)
                {
                    resMin = (int)Math.Floor(minp / unit) * unit;
                    // Ceilingを利用して切り上げ
                    resMax = (int)Math.Ceiling(maxp / unit) * unit;
                    resUnit = unit;
                }
                else
                {
                    // Without a usable step, a single value (range 0) is kept as both ends so
                    // DrawScale can draw one centred tick; otherwise both ends become 0. A zero
                    // unit tells DrawScale to skip its tick loop.
                    if (range == 0)
                    {
                        resMin = minp;
                        resMax = maxp;
                    }
                    else
                    {
                        resMin = resMax = 0;
                    }

                    resUnit = 0;
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }

        /// <summary>
        /// A NaN difference comes back as NaN, and because diff &gt; NaN is false, such a candidate
        /// is never picked.
        /// </summary>
        private double GetAbsoluteValue(double val)
        {
            if (val < 0)
            {
                return -val;
            }

            return val;
        }

        /// <summary>
        /// プロパティ変更処理
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Every property of this control shares this callback; it only schedules a new
            // OnRender.
            var ctrl = d as UIElement;
            if (ctrl != null)
            {
                // 再描画
                ctrl.InvalidateVisual();
            }
        }

        private double GetMaxImageHeight()
        {
            // Returns the height of the tallest image, or 0 when Points is null or no point has an
            // image. OnRender reserves a single image row of this height.
            double maxImgHeight = 0;

            if (this.Points != null)
            {
                foreach(ScatterPlot2DPoint point in this.Points)
                {
                    if (point.Image != null && maxImgHeight < point.Image.Height)
                    {
                        maxImgHeight = point.Image.Height;
                    }
                }
            }

            return maxImgHeight;
        }

        private void DrawPoint(
            DrawingContext drawingContext,
            double minGpX,
            double maxGpX,
            double imgGpY,
            double ptGpY,
            double minVal,
            double maxVal)
        {
            if (this.Points == null)
            {
                return;
            }

            // Values map linearly onto x. With minVal 0, maxVal 50 and ActualWidth 264, gpRange is
            // 200, so a StartPoint of 10 lands at 10 × 200 / 50 + 32 = 72. Values outside minVal
            // to maxVal map past the margins, because nothing clamps them.
            var gpRange = maxGpX - minGpX;
            var valRange = maxVal - minVal;

            foreach (ScatterPlot2DPoint pt in this.Points)
            {
                double startX;
                double endX;
                if (valRange != 0)
                {
                    startX = (pt.StartPoint - minVal) * gpRange / valRange + minGpX;
                    endX = (pt.EndPoint - minVal) * gpRange / valRange + minGpX;
                }
                else
                {
                    // 最大値、最小値が同じの場合は同じ位置に描画（中央寄せ）
                    startX = gpRange / 2 + minGpX;
                    endX = gpRange / 2 + minGpX;
                }
                this.DrawPointWithLocal(drawingContext, startX, endX, imgGpY, ptGpY, pt.Image, pt.Brush);
            }
        }

        private void DrawPointWithLocal(
            DrawingContext drawingContext,
            double startX,
            double endX,
            double imageY,
            double pointY,
            ImageSource image,
            System.Windows.Media.Brush brush)
        {
            // 画像があれば開始位置に描画（中央寄せ）
            if (image != null)
            {
                // The image is centred on the segment's midpoint, is drawn at its own Width and
                // Height, and has its top edge at imageY.
                double drawImageX = ((endX - startX) / 2 + startX) - image.Width / 2;

                var img_rect = new Rect(new Point(drawImageX, imageY), new Size(image.Width, image.Height));

                drawingContext.DrawImage(image, img_rect);
            }

            // シークバーインジケータのレンダリング ===============================================.
            {
                // indicator data.
                var pen = new Pen(brush, RenderPointThickness);
                var pt0 = new Point(startX, pointY);
                var pt1 = new Point(endX, pointY);

                // Each end gets a filled dot of radius 4 in the point's brush, and a 2-thick line
                // joins them; when start and end coincide, the two dots overlap into one.
                drawingContext.DrawEllipse(brush, null, pt0, RenderPointSize, RenderPointSize);
                drawingContext.DrawEllipse(brush, null, pt1, RenderPointSize, RenderPointSize);
                drawingContext.DrawLine(pen, pt0, pt1);
            }
        }

        private void DrawScale(DrawingContext drawingContext, double minGpX, double maxGpX, double sclGpY, double minVal, double maxVal, double unitVal)
        {
            var basePen = new Pen(Brushes.Black, RenderBaseScaleThickness);
            var scalePen = new Pen(Brushes.Black, RenderScaleThickness);

            // The base line runs 15 past the first and last tick positions (plus half the tick pen
            // width), at the vertical middle of the tick marks.
            var dragOffset = 15;

            // draw base-line.
            drawingContext.DrawLine(
                basePen,
                new Point(minGpX - RenderScaleThickness / 2 - dragOffset, sclGpY + RenderScalePointHeight / 2),
                new Point(maxGpX + RenderScaleThickness / 2 + dragOffset, sclGpY + RenderScalePointHeight / 2));

            if (unitVal > 0)
            {
                // One tick is drawn per step, from minVal up to maxVal inclusive. Because both
                // ends are multiples of unitVal, 0 to 50 with step 5 gives 11 ticks.
                for (double v = minVal; v <= maxVal; v += unitVal)
                {
                    var x = (((maxGpX - minGpX) * ((v - minVal) / (maxVal - minVal))) + minGpX);

                    // draw scale.
                    drawingContext.DrawLine(
                        scalePen,
                        new Point(x, sclGpY),
                        new Point(x, sclGpY + RenderScalePointHeight));

                    var disp_val = string.Empty;

                    if (this.ShowScaleLabelUnit == true)
                    {
                        disp_val = ValueToUnitString(v);
                    }
                    else
                    {
                        // Without a format provider, the current culture decides the decimal
                        // separator.
                        disp_val = string.Format("{0}", v);
                    }

                    // The text is measured with the control's font so that its width can centre
                    // the label under the tick, with its top at the bottom of the tick mark.
                    var formattedText = new FormattedText(
                        disp_val,
                        CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight,
                        new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                        this.FontSize,
                        Brushes.Black);

                    // draw label.
                    drawingContext.DrawText(formattedText, new Point(x - formattedText.Width / 2, sclGpY + RenderScalePointHeight));
                }
            }
            else
            {
                // A zero unit with equal ends is the single-value case: one tick and label at the
                // centre, where DrawPoint also centres segments. In any other zero-unit case, only
                // the base line is drawn.
                if (minVal == maxVal)
                {
                    var val = minVal;
                    var x = ((maxGpX - minGpX) / 2) + minGpX;

                    // draw scale.
                    drawingContext.DrawLine(
                        scalePen,
                        new Point(x, sclGpY),
                        new Point(x, sclGpY + RenderScalePointHeight));

                    var disp_val = string.Empty;

                    if (ShowScaleLabelUnit == true)
                    {
                        disp_val = ValueToUnitString(val);
                    }
                    else
                    {
                        disp_val = string.Format("{0}", val);
                    }

                    var formattedText = new FormattedText(
                            disp_val,
                            CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight,
                            new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch),
                            this.FontSize,
                            Brushes.Black);

                    // draw label.
                    drawingContext.DrawText(formattedText, new Point(x - formattedText.Width / 2, sclGpY + RenderScalePointHeight));
                }
            }
        }
        /// <summary>
        /// 値を単位付き値に変換して返す
        /// </summary>
        /// <param name="value">変換対象値</param>
        /// <returns>単位付き値</returns>
        private string ValueToUnitString(double value, string format = "{0}{1}")
        {
            // Divides by 1000 while the value is at least 1000, moving through K, M and G and
            // stopping at T. So 2500000 becomes 2.5M, and 5e15 stops at 5000T. Values under 1000,
            // including every negative value, are returned unchanged through ToString.
            var compCount = 1000;

            var unit = new string[] { "", "K", "M", "G", "T" };

            var retValue = value;
            var unitIndex = 0;

            while (retValue >= compCount)
            {
                retValue /= compCount;
                unitIndex++;

                if (unitIndex + 1 == unit.Count())
                {
                    break;
                }
            }

            var retString = string.Empty;

            if (unitIndex != 0)
            {
                retString = string.Format(format, retValue, unit[unitIndex]);
            }
            else
            {
                retString = retValue.ToString();
            }

            return retString;
        }

    }
}
