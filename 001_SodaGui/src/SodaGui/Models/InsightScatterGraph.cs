/*
 * Builds a two-series LiveCharts scatter plot that splits points into inliers and outliers using a
 * per-point marker. SetupGraph pairs the i-th horizontal and vertical values into
 * ScatterPointViewModel instances labelled with HorizontalLabel and VerticalLabel, so those labels
 * must be set before it is called.
 */
using System.Collections.Generic;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using SodaGui.Utility;

namespace SodaGui.Models
{
    public class InsightScatterGraph : InsightContentBase
    {
        public string HorizontalLabel { get; set; }
        public string VerticalLabel { get; set; }

        public SeriesCollection ScatterSeriesCollection { get; private set; }

        public void SetupGraph(IList<double> horizontalValues, IList<double> verticalValues, IList<int> outliers)
        {
            // All three lists must be the same length; otherwise nothing is built and
            // ScatterSeriesCollection keeps its previous value.
            if (horizontalValues.Count != verticalValues.Count || horizontalValues.Count != outliers.Count)
            {
                return;
            }

            var inlierSeries = new ScatterSeries
            {
                Stroke = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "ColorAccent") as Brush,
                Fill = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "ColorAccent") as Brush,
                MinPointShapeDiameter = 1,
                MaxPointShapeDiameter = 8,
            };

            var outlierSeries = new ScatterSeries
            {
                Stroke = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "PredaNegativeColor") as Brush,
                Fill = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "PredaNegativeColor") as Brush,
                MinPointShapeDiameter = 1,
                MaxPointShapeDiameter = 8
            };


            var inliers = new ChartValues<ScatterPointViewModel>();
            var outliees = new ChartValues<ScatterPointViewModel>();
            for (var i = 0; i < horizontalValues.Count; i++)
            {
                var scatterPointViewModel = new ScatterPointViewModel(HorizontalLabel, horizontalValues[i], VerticalLabel, verticalValues[i]);
                // Only the marker -1 means outlier, and any other value is an inlier; markers 0,
                // -1, 2 put points 0 and 2 in the accent series and point 1 in the negative-colour
                // series.
                if(outliers[i] != -1)
                {
                    inliers.Add(scatterPointViewModel);
                }
                else
                {
                    outliees.Add(scatterPointViewModel);
                }
            }

            // Every point gets the same weight of 1, with X and Y read from the view model's
            // horizontal and vertical values.
            var customerMapper = LiveCharts.Configurations.Mappers.Weighted<ScatterPointViewModel>()
                .Weight(vm => 1)
                .X(vm => vm.HorizontalValue)
                .Y(vm => vm.VerticalValue);

            inlierSeries.Values = inliers;
            outlierSeries.Values = outliees;
            // Inliers are added first, then outliers, and both are plotted through this mapper.
            ScatterSeriesCollection = new SeriesCollection(customerMapper);
            ScatterSeriesCollection.Add(inlierSeries);
            ScatterSeriesCollection.Add(outlierSeries);
        }
    }
}
