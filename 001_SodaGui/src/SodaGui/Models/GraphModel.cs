using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace SodaGui.Models
{
    /// <summary>
    /// One point of a time series: a timestamp paired with a numeric value.
    /// </summary>
    public class DateModel
    {
        public DateTime DateTime { get; set; }

        public double Value { get; set; }
    }

    /// <summary>
    /// None of these lists is created by the class, so each stays null until a caller assigns it.
    /// </summary>
    public class PlotsPerTimings
    {
        public List<DateModel> ActualPlots { get; set; }
        public List<DateModel> PredictPlots { get; set; }
        public List<DateModel> UpperBoundPredPlots { get; set; }
        public List<DateModel> LowerBoundPredPlots { get; set; }
        public List<DateModel> ErrorPlots { get; set; }
    }

    public class BackTestData
    {
        public List<DateModel> ActualPlots { get; set; }

        /// <summary>
        /// Unlike ActualPlots, each back-test property is a list of series, so several point lists
        /// can be kept side by side.
        /// </summary>
        public List<List<DateModel>> BackTestPlots { get; set; }

        public List<List<DateModel>> UpperBoundBackTestPlots { get; set; }

        public List<List<DateModel>> LowerBoundBackTestPlots { get; set; }
    }

    public class LegendItem
    {
        public string Text { get; set; }

        public Brush Brush { get; set; }

        /// <summary>
        /// Defaults to true, so a new legend item shows its color unless a caller turns it off.
        /// </summary>
        public bool IsShowColorImage { get; set; } = true;
    }
}
