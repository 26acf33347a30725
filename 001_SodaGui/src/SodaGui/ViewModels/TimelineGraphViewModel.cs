/*
 * Turns the timeline plots of a training and its prediction into LiveCharts line series and a Y
 * range for binding. SetPlot maps each DateModel to X from its converted time and Y from its
 * value, and draws up to twenty training series in resource colors. Each series gets its matching
 * prediction as a dashed line in the same color. When the training uses prediction intervals, it
 * also gets dotted upper and lower bounds. The Y range spans both plot sets, and Series is
 * replaced as a whole on each call.
 */
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// 時系列グラフ(学習データと予測結果)のViewModel
    /// </summary>
    public class TimelineGraphViewModel : SharedPropertyBase
    {
        /// <summary>
        /// グラフ描画用のプロット(系列名ごとの時系列データ)
        /// </summary>
        public class GraphPlots
        {
            /// <summary> 系列名ごとのプロット </summary>
            public Dictionary<string, List<DateModel>> GraphPlotsDataDictionary { get; set; }

            /// <summary> 系列名ごとの予測区間上限 </summary>
            public Dictionary<string, List<DateModel>> UpperBoundPlotsDataDictionary { get; set; }

            /// <summary> 系列名ごとの予測区間下限 </summary>
            public Dictionary<string, List<DateModel>> LowerBoundPlotsDataDictionary { get; set; }

            /// <summary> 値の最大値 </summary>
            public double DataValueMax { get; set; }

            /// <summary> 値の最小値 </summary>
            public double DataValueMin { get; set; }
        }

        /// <summary>
        /// Caps the drawn training series; their colors are the resources GraphColor1 to
        /// GraphColor20.
        /// </summary>
        private const int MaxSeriesCount = 20;

        /// <summary>
        /// Read only to decide whether bounds are drawn; when it is null they never are.
        /// </summary>
        private readonly Training training;

        public TimelineGraphViewModel(Training training)
        {
            this.training = training;
        }

        /// <summary> X軸(時刻)の表示書式 </summary>
        public Func<double, string> Formatter { get; set; }

        private SeriesCollection series;
        /// <summary> グラフの系列 </summary>
        public SeriesCollection Series
        {
            get { return series; }
            set { SetProperty(ref series, value); }
        }

        private double minValueY;
        /// <summary> Y軸最小値 </summary>
        public double MinValueY
        {
            get { return minValueY; }
            set { SetProperty(ref minValueY, value); }
        }

        private double maxValueY;
        /// <summary> Y軸最大値 </summary>
        public double MaxValueY
        {
            get { return maxValueY; }
            set { SetProperty(ref maxValueY, value); }
        }

        /// <summary>
        /// 学習データと予測結果のプロットからグラフを作成する(予測結果は点線、予測区間は細い点線)
        /// </summary>
        public void SetPlot(GraphPlots trainingPlots, GraphPlots predictPlots)
        {
            var mapper = Mappers.Xy<DateModel>()
                .X(dm => dm.DateTime.ConvertTimeValue())
                .Y(dm => dm.Value);
            var sc = new SeriesCollection(mapper);

            // Without training plots the range starts at 0, so predictions spanning 5 to 10 give a
            // range of 0 to 10.
            double min = trainingPlots?.DataValueMin ?? 0;
            double max = trainingPlots?.DataValueMax ?? 0;

            // Starts at 1 so the first key uses GraphColor1; a key's prediction and bounds share
            // its color.
            int index = 1;
            foreach (var key in (trainingPlots?.GraphPlotsDataDictionary?.Keys ?? Enumerable.Empty<string>()).Take(MaxSeriesCount))
            {
                var brush = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "GraphColor" + index.ToString()) as Brush;
                sc.Add(CreateLine(key, trainingPlots.GraphPlotsDataDictionary[key], brush, null));

                // Predictions are drawn only for keys that are also among the first twenty
                // training series.
                if (predictPlots?.GraphPlotsDataDictionary != null && predictPlots.GraphPlotsDataDictionary.TryGetValue(key, out var predicted))
                {
                    // Dash 2,2 marks predicted values.
                    sc.Add(CreateLine(key, predicted, brush, new DoubleCollection { 2, 2 }));
                    if (this.training != null && this.training.IsPredictionInterval)
                    {
                        if (predictPlots.UpperBoundPlotsDataDictionary != null && predictPlots.UpperBoundPlotsDataDictionary.TryGetValue(key, out var upper))
                        {
                            // Dash 1,3 gives a sparser dotted line for the interval bounds.
                            sc.Add(CreateLine(key, upper, brush, new DoubleCollection { 1, 3 }));
                        }
                        if (predictPlots.LowerBoundPlotsDataDictionary != null && predictPlots.LowerBoundPlotsDataDictionary.TryGetValue(key, out var lower))
                        {
                            sc.Add(CreateLine(key, lower, brush, new DoubleCollection { 1, 3 }));
                        }
                    }
                }
                index++;
            }

            if (predictPlots != null)
            {
                // The prediction range counts even for series left out by the cap.
                min = Math.Min(min, predictPlots.DataValueMin);
                max = Math.Max(max, predictPlots.DataValueMax);
            }

            MinValueY = min;
            MaxValueY = max;
            // Series is set last, after the axis limits.
            Series = sc;
        }

        private static LineSeries CreateLine(string title, List<DateModel> plots, Brush brush, DoubleCollection dash)
        {
            // A single point draws no segment, so it gets a marker of size 10; longer series show
            // no markers, straight segments and no fill.
            var line = new LineSeries
            {
                Title = title,
                Values = new ChartValues<DateModel>(plots),
                Stroke = brush,
                Fill = Brushes.Transparent,
                PointGeometrySize = plots.Count == 1 ? 10 : 0,
                LineSmoothness = 0,
            };
            // A null dash leaves the line solid.
            if (dash != null)
            {
                line.StrokeDashArray = dash;
            }
            return line;
        }
    }
}
