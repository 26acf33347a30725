/*
 * Builds LiveCharts series and axis data for a regression evaluation result taken from a
 * Training's Core. There are two charts. The first is a scatter of points read from GetDistPlots,
 * drawn over a diagonal y = x reference line. The second is a column chart of error-distribution
 * values, with x-axis labels supplied by a separate method. Each chart method fetches the result
 * through GetModelEvaluationResult and returns an empty collection or array when that result is
 * null. Colors and font sizes are looked up from StaticResourceManager through two private
 * helpers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.Utility;

namespace SodaGui.Models
{
    /// <summary>
    /// Holds no state, so each call reads the evaluation result again from the Training it is
    /// given; the level and comment helpers come from ModelAccuracyModelBase.
    /// </summary>
    public class ModelAccuracyDetailNumModel : ModelAccuracyModelBase
    {
        /// <summary>
        /// 真値-予測値分布のデータを取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <param name="minValue">最小値</param>
        /// <param name="maxValue">最大値</param>
        /// <returns></returns>
        public SeriesCollection GetDataDistributions(Training tm, out double minValue, out double maxValue)
        {
            SeriesCollection seriesCollection = new SeriesCollection();

            // The out parameters must be set before the early return, so callers get an axis range
            // of 0 to 1 when there is no regression result.
            minValue = 0;
            maxValue = 1;

            ModelEvaluationResultRegressionWrapper resultRgr = GetModelEvaluationResult(tm);
            if (resultRgr == null)
            {
                return seriesCollection;
            }

            // Clone gives a modifiable copy, so the 0.5 opacity applies only to this line and not
            // to the shared resource brush.
            Brush lineColor = ((Brush)GetStaticColorResource("ColorDark")).Clone();
            lineColor.Opacity = 0.5;

            double dMin = resultRgr.GetDistAxisMin();
            double dMax = resultRgr.GetDistAxisMax();

            // Both axes use the one range from the result, and the diagonal runs from (dMin, dMin)
            // to (dMax, dMax), so it spans the plot corner to corner.
            minValue = dMin;
            maxValue = dMax;

            //1line
            seriesCollection.Add(new LineSeries
            {
                Values = new ChartValues<ObservablePoint>
                {
                    new ObservablePoint (dMin, dMin),
                    new ObservablePoint (dMax, dMax),
                },
                Fill = Brushes.Transparent,
                Stroke = lineColor,
                Title = string.Empty,
                StrokeThickness = 1,
                PointGeometry = null,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            });

            //plot points
            Brush plotColor = ((Brush)GetStaticColorResource("ColorAccent")).Clone();
            var values = new ChartValues<ScatterPoint>();
            PlotsWrapper plotsWrapper = resultRgr.GetDistPlots();
            ulong count;
            ulong size = plotsWrapper.GetSize();
            // Reads each point by index from the wrapper; the loop counter is ulong to match
            // GetSize and GetAt.
            for (count = 0; count < size; count++)
            { 
                double dX, dY;
                plotsWrapper.GetAt(count, out dX, out dY);
                // Every point gets the same weight of 1.
                values.Add(new ScatterPoint(dX, dY, 1));
            }
            ScatterSeries series = new ScatterSeries();
            series.Title = Resources.IDS_EvaluationResult_Num_ScatterGraphName;
            series.Stroke = plotColor;
            series.Fill = plotColor;
            series.PointGeometry = DefaultGeometries.Circle;
            series.MinPointShapeDiameter = 1;
            series.MaxPointShapeDiameter = 8;
            series.Values = values;
            series.FontSize = GetStaticNumberResource("FontSize_Small");
            seriesCollection.Add(series);

            return seriesCollection;
        }
        /// <summary>
        /// 予測誤差分布のX軸ラベルを取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public string[] GetPredictionErrorDistributionXLablels(Training tm)
        {
            // With no result, callers get a zero-length array rather than null.
            string[] str = new string[0];
            ModelEvaluationResultRegressionWrapper resultRgr = GetModelEvaluationResult(tm);
            if (resultRgr == null)
            {
                return str;
            }

            int i, n;
            // Labels are copied one at a time out of the wrapper list into a managed array, in
            // wrapper order.
            CoreStringImmutableListWrapper xLabels = resultRgr.GetErrorDistAxisNames();
            n = xLabels.GetSize();
            List<string> lstStr = new List<string>();
            for (i = 0; i < n; i++)
            {
                CoreStringWrapper strWrapper = xLabels.GetAt(i);
                lstStr.Add(strWrapper.GetStr());
            }

            str = lstStr.ToArray();
            return str;
        }

        /// <summary>
        /// 予測誤差分布のデータを取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public SeriesCollection GetPredictionErrorDistribution(Training tm)
        {
            SeriesCollection seriesCollection = new SeriesCollection();

            ModelEvaluationResultRegressionWrapper resultRgr = GetModelEvaluationResult(tm);
            if (resultRgr == null)
            {
                return seriesCollection;
            }

            ColumnSeries series = new ColumnSeries();
            series.Stroke = GetStaticColorResource("ColorAccent") as Brush;
            series.Fill = GetStaticColorResource("ColorAccent") as Brush;

            ChartValues<double> lstDs = new ChartValues<double>();
            int i;
            // The column values come from the same result object as the labels returned by
            // GetPredictionErrorDistributionXLablels.
            DoubleImmutableListWrapper listWrapper = resultRgr.GetErrorDistAxisPlots();
            int n = listWrapper.GetSize();
            for (i = 0; i < n; i++)
            {
                // Scaling by 100 turns a fraction into a percentage, e.g. 0.25 becomes 25.
                lstDs.Add(listWrapper.GetAt(i) * 100);//率に変換する
            }
            series.Values = lstDs;
            series.FontSize = GetStaticNumberResource("FontSize_Small");
            seriesCollection.Add(series);

            return seriesCollection;
        }

        /// <summary>
        /// 予測評価結果を取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public ModelEvaluationResultRegressionWrapper GetModelEvaluationResult(Training tm)
        {
            ModelEvaluationResultRegressionWrapper res = null;

            // Null is returned unless both the training and its Core are present, and every chart
            // method above checks for that null.
            if (tm != null && tm.Core != null)
            {
                res = (ModelEvaluationResultRegressionWrapper)tm.Core.ModelEvaluationResultRegression;
            }

            return res;
        }

        /// <summary>
        /// Returns the raw resource object; the chart methods cast it to Brush themselves.
        /// </summary>
        private object GetStaticColorResource(string key)
        {
            return StaticResourceManager.GetStaticResource(StaticResourceType.Color, key);
        }

        private double GetStaticNumberResource(string key)
        {
            // Falls back to 0 when the resource is missing or its text does not parse as a double,
            // e.g. "12" gives 12.0 and "abc" gives 0.
            double ret = 0;
            var staticResource = StaticResourceManager.GetStaticResource(StaticResourceType.Number, key);
            if(staticResource != null)
            {
                if(!double.TryParse(staticResource.ToString(), out ret))
                {
                    ret = 0;
                }
            }

            return ret;
        }

    }
}
