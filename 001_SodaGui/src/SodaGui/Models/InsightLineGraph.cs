/*
 * Builds LiveCharts line-series data for insight graphs, either one series from a flat value list
 * or several series from a list of lists. Both paths fill LineSeriesCollection, the axis floor
 * MinValueY and the legend items. Both SetupGraph overloads return false rather than throw,
 * covering empty input and any exception raised while building. Series colours come from GetColor,
 * which picks the next numbered InsightGraphColor resource from how many series
 * LineSeriesCollection already holds, so the order of creating and adding series decides each
 * colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using ChartLineSeries = LiveCharts.Wpf.LineSeries;
using SodaGui.Constants;
using SodaGui.Utility;

namespace SodaGui.Models
{
    public class InsightLineGraph : InsightGraphBase
    {
        /// <summary>
        /// グラフのタイトル
        /// </summary>
        public String Title { get; set; }

        /// <summary>
        /// 表示形式に応じてデータを保持する
        /// </summary>
        public SeriesCollection LineSeriesCollection { get; private set; }

        /// <summary>
        /// yの最小値
        /// </summary>
        public double MinValueY { get; set; }

        public bool HasLegendCollection { get; private set; }

        public List<LegendItem> LegendCollection { get; private set; }

        /// <summary>
        /// グラフのセットアップを行う
        /// </summary>
        public Boolean SetupGraph<T>(List<T> values, List<string> labels, String series)
        {
            // Null or empty values or labels produce no chart, and the existing collections are
            // left untouched.
            if (values == null || !values.Any() || labels == null || !labels.Any())
            {
                return false;
            }

            try
            {
                var predaSeries = new ChartLineSeries
                {
                    LineSmoothness = 0,
                    PointGeometrySize = 0,
                    Stroke = GetColor(),
                    Fill = Brushes.Transparent,
                    Values = new ChartValues<T>(values),
                    Title = Properties.Resources.IDS_InsightResult_Value
                };

                var fontSizeResource = StaticResourceManager.GetStaticResource(StaticResourceType.Number, "FontSize_Small") as String ?? string.Empty;
                double fontSize = 2;
                // The series font size is set only when the FontSize_Small resource is a string
                // that parses as a number.
                if (double.TryParse(fontSizeResource, out fontSize))
                {
                    predaSeries.FontSize = fontSize;
                }

                LineSeriesCollection = new SeriesCollection();
                LineSeriesCollection.Add(predaSeries);
                Labels = labels;
                // values.Min() needs T to be comparable, and its text must parse as a double;
                // either failure lands in the catch and returns false.
                var min = double.Parse(values.Min().ToString());
                // The Y floor always includes zero: a minimum of 5 gives 0, and a minimum of -3
                // gives -3.
                MinValueY = Math.Min(0, min);

                LegendCollection = new List<LegendItem>();
                var legend = new LegendItem
                {
                    Text = series,
                    Brush = GetColor()
                };
                LegendCollection.Add(legend);
                HasLegendCollection = true;
                
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// グラフのセットアップを行う
        /// </summary>
        public Boolean SetupGraph<T>(List<List<T>> valuesList, List<string> labels, List<string> seriesList)
        {
            // Converts a boxed double or long to double for the Y mapper; any other type, such as
            // int, maps to NaN.
            var parseDouble = (Func<T, Double>)(val =>
            {
                return ((val as double?) != null) ? (double)(val as double?) : ((val as long?) != null) ? (double)(val as long?) : double.NaN;
            });

            if (valuesList == null || !valuesList.Any() || labels == null || !labels.Any() || seriesList == null || !seriesList.Any())
            {
                return false;
            }

            // Each point's X is its position within the series and its Y comes from parseDouble;
            // labels reach each ChartPointViewModel only by matching index.
            var mapper = LiveCharts.Configurations.Mappers.Xy<ChartPointViewModel<T>>()
                .X((vm, index) => index)
                .Y(vm => parseDouble(vm.Value));

            // Created before the try, so after an exception the collections keep whatever series
            // and legend items were added before the failure.
            LineSeriesCollection = new SeriesCollection(mapper);
            LegendCollection = new List<LegendItem>();
            try
            {
                // Only the first DrawableMaxSeriesCount series are drawn; the rest are only
                // counted, for a summary legend entry.
                var valuesListTaken = valuesList.Take(CommonConstants.DrawableMaxSeriesCount).ToList();
                var valuesListSkipCount = valuesList.Skip(CommonConstants.DrawableMaxSeriesCount).Count();

                for (var i = 0; i < valuesListTaken.Count; i++)
                {
                    var values = valuesListTaken[i];
                    var series = seriesList[i];
                    // GetColor runs before this series is added, so series i gets
                    // InsightGraphColor(i+1), and the legend reuses the same brush.
                    var color = GetColor();
                    // seriesList needs an entry for each drawn series and labels one for each
                    // value index; otherwise the indexer throws and the method returns false. The
                    // chart title uses ShortenMid(9), while the legend keeps the full series name.
                    var predaSeries = new ChartLineSeries
                    {
                        LineSmoothness = 0,
                        PointGeometrySize = 0,
                        Stroke = color,
                        Fill = Brushes.Transparent,
                        Title = seriesList[i].ShortenMid(9),
                        Values = new ChartValues<ChartPointViewModel<T>>(values.Select((val, idx) => new ChartPointViewModel<T>(labels[idx], seriesList[i], val)))
                    };

                    var fontSizeResource = StaticResourceManager.GetStaticResource(StaticResourceType.Number, "FontSize_Small") as String ?? string.Empty;
                    double fontSize = 2;
                    if (double.TryParse(fontSizeResource, out fontSize))
                    {
                        predaSeries.FontSize = fontSize;
                    }

                    LineSeriesCollection.Add(predaSeries);
                    Labels = labels;
                    var min = double.Parse(values.Min().ToString());
                    // The first series resets the floor to min(0, its minimum) and later series
                    // only lower it: minimums 3 then -2 give 0, then -2.
                    MinValueY = i == 0 ? Math.Min(0, min) : Math.Min(MinValueY, min);

                    var legend = new LegendItem
                    {
                        Text = series,
                        Brush = color
                    };
                    LegendCollection.Add(legend);
                    HasLegendCollection = true;
                }

                // Skipped series collapse into one legend entry in the dark colour with no colour
                // image; for example, 3 extra series show as 他3件.
                if (valuesListSkipCount != 0)
                {
                    LegendCollection.Add(new LegendItem
                    {
                        Text = string.Format("他{0}件", valuesListSkipCount),
                        Brush = (Brush)StaticResourceManager.GetStaticResource(StaticResourceType.Color, "ColorDark"),
                        IsShowColorImage = false
                    });
                }

                // With a single drawn series the legend is hidden.
                if (valuesListTaken.Count == 1)
                {
                    HasLegendCollection = false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// グラフの色を取得
        /// </summary>
        Brush GetColor()
        {
            // Counts the series already present; with no collection yet the index is 1, so the
            // names run InsightGraphColor1, InsightGraphColor2 and so on. A resource that is not a
            // Brush yields null.
            var colorIndex = (LineSeriesCollection?.Count ?? 0) + 1;
            var colorResourceName = "InsightGraphColor" + colorIndex.ToString();
            var brush = StaticResourceManager.GetStaticResource(StaticResourceType.Color, colorResourceName) as Brush;
            return brush;
        }
    }
}
