/*
 * Builds the LiveCharts series, X labels and legend for an insight bar graph. One value list
 * becomes a plain ColumnSeries; two or more become StackedColumnSeries that stack at each label,
 * each with a numbered brush from the static resources. Both SetupGraph overloads report invalid
 * input or failure by returning false rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using SodaGui.Utility;

namespace SodaGui.Models
{
    /// <summary>
    /// インサイトの棒グラフ(度数、カテゴリごとの平均、グループごとの積み上げ)
    /// </summary>
    public class InsightBarGraph : InsightGraphBase
    {
        /// <summary>
        /// グラフのタイトル
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 棒の系列
        /// </summary>
        public SeriesCollection BarSeriesCollection { get; private set; }

        /// <summary>
        /// 凡例(グループが 2 つ以上の時)
        /// </summary>
        public List<LegendItem> LegendCollection { get; private set; }

        /// <summary>
        /// True only when more than one series was built.
        /// </summary>
        public bool HasLegendCollection { get; private set; }

        /// <summary>
        /// 系列 1 つの棒グラフを作る
        /// </summary>
        public bool SetupGraph(List<double> values, List<string> labels, string series)
        {
            return SetupGraph(new List<List<double>> { values }, labels, new List<string> { series });
        }

        /// <summary>
        /// グループごとの積み上げ棒グラフを作る(valuesList[i] がグループ i の値)
        /// </summary>
        public bool SetupGraph(List<List<double>> valuesList, List<string> labels, List<string> seriesList)
        {
            // Needs non-empty values and labels and at least as many series names as value lists;
            // extra names are ignored. Example: three value lists with two names returns false.
            if (valuesList == null || !valuesList.Any() || labels == null || !labels.Any() || seriesList == null || seriesList.Count < valuesList.Count)
            {
                return false;
            }

            try
            {
                // Fresh collections, so a second setup replaces the previous graph rather than
                // adding to it.
                BarSeriesCollection = new SeriesCollection();
                LegendCollection = new List<LegendItem>();
                for (int i = 0; i < valuesList.Count; i++)
                {
                    // Brush keys are numbered from 1: list 0 uses "InsightGraphColor1", list 1
                    // "InsightGraphColor2"; a resource that is not a Brush gives a null fill.
                    var brush = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "InsightGraphColor" + (i + 1)) as Brush;
                    Series series;
                    if (valuesList.Count == 1)
                    {
                        series = new ColumnSeries { Title = seriesList[i], Values = new ChartValues<double>(valuesList[i]), Fill = brush };
                    }
                    else
                    {
                        series = new StackedColumnSeries { Title = seriesList[i], Values = new ChartValues<double>(valuesList[i]), Fill = brush };
                    }
                    BarSeriesCollection.Add(series);
                    LegendCollection.Add(new LegendItem { Text = seriesList[i], Brush = brush });
                }
                // Labels and the legend flag are assigned only after every series has been built.
                Labels = labels;
                HasLegendCollection = valuesList.Count > 1;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
