/*
 * Turns a regression model's evaluation result into LiveCharts series and labels for a numeric
 * comparison tab. GetModelEvaluationResult pulls the result out of a Training, and the other
 * public methods read the result's distribution data to build chart series. Every public method
 * accepts a null result and returns an empty collection or array, along with neutral out values.
 * Colors and font sizes come from StaticResourceManager through the two private helpers.
 */
namespace SodaGui.Models
{
    using System.Collections.Generic;
    using System.Windows.Media;

    using LiveCharts.Definitions.Series;
    using LiveCharts;
    using LiveCharts.Defaults;
    using LiveCharts.Helpers;
    using LiveCharts.Wpf;

    using SodaGui.Utility;

    using SodaCoreWrapper;

    using Properties = SodaGui.Properties;

    public class ModelCompareTabNumModel
    {
        /// <summary>
        /// Builds two series. The first is a faint y = x reference line spanning the distribution
        /// axis range. The second is a scatter of the (x, y) pairs reported by the result. The axis
        /// range is also passed back through minValue and maxValue so the caller can size the chart
        /// axes.
        /// </summary>
        public SeriesCollection GetDataDistributions(ModelEvaluationResultRegressionWrapper mer, out double minValue, out double maxValue)
        {
            var results = new SeriesCollection();
            // When the result is null, the out values fall back to 0 and 1 so the caller still
            // gets a non-empty axis range.
            minValue = 0;
            maxValue = 1;
            if (mer == null)
            {
                return results;
            }

            // The resource brush is cloned before its opacity is set, so the change stays on this
            // copy and the shared resource keeps its full opacity.
            Brush col = ((Brush)this.GetStaticColorResource("ColorDark")).Clone();
            col.Opacity = 0.5;

            var minV = mer.GetDistAxisMin();
            var maxV = mer.GetDistAxisMax();
            minValue = minV;
            maxValue = maxV;

            // The line runs from (minV, minV) to (maxV, maxV). Scatter points on it have equal x
            // and y; for example, with a range of 0 to 10, a point at (4, 4) lies on the line.
            results.Add(new LineSeries
            {
                Values = new ChartValues<ObservablePoint> {
                    new ObservablePoint(minV, minV),
                    new ObservablePoint(maxV, maxV)
                },
                Fill = Brushes.Transparent,
                Stroke = col,
                Title = string.Empty,
                StrokeThickness = 1,
                PointGeometry = null,
                FontSize = this.GetStaticNumberResource("FontSize_Small"),
            });
            Brush barBorder = ((Brush)this.GetStaticColorResource("ColorAccent")).Clone();

            var pointValues = new ChartValues<ScatterPoint>();
            var plot = mer.GetDistPlots();
            var plotCount = plot.GetSize();
            // The index is a ulong to match GetSize and GetAt on the plot collection, which return
            // each point's coordinates through out parameters.
            for (ulong i = 0; i < plotCount; i++)
            {
                plot.GetAt(i, out var x, out var y);
                // Every point gets the same weight of 1, so no point is drawn larger than another
                // because of its weight.
                pointValues.Add(new ScatterPoint(x, y, 1));
            }

            var scatterSeries = new ScatterSeries
            {
                Title = Properties.Resources.IDS_EvaluationResult_Num_ScatterGraphName,
                Stroke = barBorder,
                Fill = barBorder,
                PointGeometry = DefaultGeometries.Circle,
                MinPointShapeDiameter = 1,
                MaxPointShapeDiameter = 8,
                Values = pointValues,
                FontSize = this.GetStaticNumberResource("FontSize_Small"),
            };
            results.Add(scatterSeries);

            return results;
        }

        /// <summary>
        /// Reads the category names for the error histogram's x axis in collection order. These are
        /// meant to pair index by index with the bars from GetPredictionErrorDistribution.
        /// </summary>
        public string[] GetPredictionErrorDistributionXLablels(ModelEvaluationResultRegressionWrapper mer)
        {
            var results = new string[0];
            if (mer == null)
            {
                return results;
            }

            var errorDistAxisNames = mer.GetErrorDistAxisNames();
            var count = errorDistAxisNames.GetSize();

            List<string> work = new List<string>();
            for (int i = 0; i < count; i++)
            {
                var name = errorDistAxisNames.GetAt(i);
                work.Add(name.GetStr());
            }

            results = work.ToArray();

            return results;
        }

        /// <summary>
        /// Builds a single column series from the error distribution values, scaled by 100. The
        /// largest scaled value is reported through maxValue for setting the axis maximum.
        /// </summary>
        public SeriesCollection GetPredictionErrorDistribution(ModelEvaluationResultRegressionWrapper mer, out double maxValue)
        {
            var results = new SeriesCollection();
            maxValue = 0;
            if (mer == null)
            {
                return results;
            }

            var barSeries = new ColumnSeries
            {
                Stroke = this.GetStaticColorResource("ColorAccent") as Brush,
                Fill = this.GetStaticColorResource("ColorAccent") as Brush,
            };

            var barValues = new ChartValues<double>();
            var errorDistAxisPlots = mer.GetErrorDistAxisPlots();
            var count = errorDistAxisPlots.GetSize();
            for (int i = 0; i < count; i++)
            {
                // Each value is multiplied by 100, so 0.25 becomes a bar of height 25.
                var val = errorDistAxisPlots.GetAt(i) * 100;
                barValues.Add(val);
                // Because maxValue starts at 0, it stays 0 when the collection is empty or every
                // value is negative.
                if (maxValue < val)
                {
                    maxValue = val;
                }
            }

            barSeries.Values = barValues;
            barSeries.FontSize = this.GetStaticNumberResource("FontSize_Small");

            results.Add(barSeries);

            return results;
        }

        /// <summary>
        /// Returns null when the training or its Core is missing; every other method here treats
        /// null as "no data".
        /// </summary>
        public ModelEvaluationResultRegressionWrapper GetModelEvaluationResult(Training tm)
        {
            ModelEvaluationResultRegressionWrapper modelEvaluationResult = null;
            if (tm != null && tm.Core != null)
            {
                modelEvaluationResult = tm.Core.ModelEvaluationResultRegression;
            }

            return modelEvaluationResult;
        }

        private object GetStaticColorResource(string key)
        {
            return StaticResourceManager.GetStaticResource(StaticResourceType.Color, key);
        }

        /// <summary>
        /// Resolves a numeric resource by parsing its string form. For example, a stored "12" gives
        /// 12.0. A missing resource gives 0.
        /// </summary>
        private double GetStaticNumberResource(string key)
        {
            double result = 0;

            var rowResult = StaticResourceManager.GetStaticResource(StaticResourceType.Number, key);
            if (rowResult != null)
            {
                // Text that does not parse as a double, such as "abc", also gives 0.
                if (!double.TryParse(rowResult.ToString(), out result))
                {
                    result = 0;
                }
            }

            return result;
        }
    }
}
