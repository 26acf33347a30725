/*
 * Shows a training's timeline forecast accuracy in two parts. One is a graph per series of actual
 * and predicted values with an error bar chart; the other is a table of evaluation values for the
 * series picked in a combo box. SetTraining builds everything from the training through the model
 * object. It first builds the metric lists and series names, then selects series 0, which fills
 * the table, and then turns the plot lists into one graph item per series. The metric list and
 * timing names stay in fields because each later change of SelectedSeriesIndex rebuilds the table
 * from them.
 */
using LiveCharts;
using LiveCharts.Configurations;
using SodaGui.Interface;
using SodaGui.Models;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace SodaGui.ViewModels
{
    /// <summary>
    /// 予測の精度詳細(時系列)のViewModel
    /// </summary>
    public class ModelAccuracyDetailTimelineViewModel : ModelAccuracyViewModelBase, ITrainingViewModel
    {
        /// <summary>
        /// 精度詳細(時系列)のModel
        /// </summary>
        protected ModelAccuracyDetailTimelineModel Model { get; private set; }

        /// <summary>
        /// Three-level metric values from the model, kept so the table can be rebuilt for whichever
        /// series is selected.
        /// </summary>
        private List<List<List<double>>> metricMatrixList = new List<List<List<double>>>();
        private List<string> timingNameList = new List<string>();

        public ModelAccuracyDetailTimelineViewModel(Frame frame) : base(frame)
        {
            Model = new ModelAccuracyDetailTimelineModel();
            SeriesGraphCollection = new ObservableCollection<TimelineResultGraphValueItem>();
            TimelineResultCollection = new ObservableCollection<TimelineResultValueInfo>();
            PredSeriesCmb = new ObservableCollection<ComboBoxItemContext>();
        }

        private ObservableCollection<TimelineResultGraphValueItem> seriesGraphCollection;
        /// <summary>
        /// シリーズごとのグラフ(予測値と実績値、誤差)
        /// </summary>
        public ObservableCollection<TimelineResultGraphValueItem> SeriesGraphCollection
        {
            get { return seriesGraphCollection; }
            set { SetProperty(ref seriesGraphCollection, value); }
        }

        private ObservableCollection<TimelineResultValueInfo> timelineResultCollection;
        /// <summary>
        /// 選択シリーズの時点ごとの評価値
        /// </summary>
        public ObservableCollection<TimelineResultValueInfo> TimelineResultCollection
        {
            get { return timelineResultCollection; }
            set { SetProperty(ref timelineResultCollection, value); }
        }

        private ObservableCollection<ComboBoxItemContext> predSeriesCmb;
        /// <summary>
        /// 予測対象シリーズの選択肢
        /// </summary>
        public ObservableCollection<ComboBoxItemContext> PredSeriesCmb
        {
            get { return predSeriesCmb; }
            set { SetProperty(ref predSeriesCmb, value); }
        }

        private int selectedSeriesIndex;
        /// <summary>
        /// 選択中の予測対象シリーズ
        /// </summary>
        public int SelectedSeriesIndex
        {
            get { return selectedSeriesIndex; }
            set
            {
                SetProperty(ref selectedSeriesIndex, value);
                // A negative index, which a WPF combo box reports when nothing is selected, is
                // clamped to 0, so the first series' table is shown.
                TimelineResultCollection = Model.CreateTimelineResultColection(metricMatrixList, Math.Max(0, value), timingNameList);
            }
        }

        public void SetTraining(Training tm)
        {
            Training = tm;
            TrainingType = tm.PredictionType;

            // Fills timingNameList before SelectedSeriesIndex is set below, since that setter
            // reads both fields.
            metricMatrixList = Model.CreateTimelineRes3DList(tm, out var seriesNameList, out var orgSeriesList, out timingNameList, out var orgTimingList, out var metrixNameList, out var isAnySeries);
            PredSeriesCmb = Model.CreatePredSeriesCmb(seriesNameList);
            // Setting 0 rebuilds the table even if the index was already 0, because the setter
            // rebuilds on every set.
            SelectedSeriesIndex = 0;

            var predPlotsList = new List<Dictionary<string, PlotsPerTimings>>();
            var allPredActualPlotsList = new List<BackTestData>();
            // Fills the two lists passed in; predPlotsList gets one dictionary per series, keyed
            // by the string later shown as BeforeDayValue.
            Model.CreateGraphPlotsList(predPlotsList, tm, seriesNameList, timingNameList, allPredActualPlotsList);

            // Points map to X as converted time values and to Y as their value; the formatter
            // turns an X value back into a date string.
            var mapper = Mappers.Xy<DateModel>()
                .X(dm => dm.DateTime.ConvertTimeValue())
                .Y(dm => dm.Value);
            Func<double, string> formatter = value => ValueUtility.ConvertDateTimeFromSecValue(value).ToString("yyyy/MM/dd HH:mm");
            var actualBrush = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "ColorDark") as Brush;
            var predictBrush = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "ColorAccent") as Brush;
            var errorBrush = StaticResourceManager.GetStaticResource(StaticResourceType.Color, "PredaNegativeColor") as Brush;

            var graphs = new ObservableCollection<TimelineResultGraphValueItem>();
            for (var seriesIdx = 0; seriesIdx < predPlotsList.Count; seriesIdx++)
            {
                // 最初の予測時点のプロットを表示
                var timing = predPlotsList[seriesIdx].FirstOrDefault();
                // FirstOrDefault on an empty dictionary gives a default pair with a null Value, so
                // a series without plots gets no graph and the graph list can be shorter than the
                // series list.
                if (timing.Value == null)
                {
                    continue;
                }
                var plots = timing.Value;
                var lines = new SeriesCollection(mapper)
                {
                    Model.CreateLineSeries(plots.ActualPlots, actualBrush),
                    Model.CreateLineSeries(plots.PredictPlots, predictBrush, false),
                };
                // NaN values are left out, so the axis ranges come only from real points; if none
                // remain, the ranges are NaN.
                var values = plots.ActualPlots.Concat(plots.PredictPlots).Where(p => !double.IsNaN(p.Value)).ToList();
                var dates = values.Select(p => p.DateTime.ConvertTimeValue()).ToList();
                var errorPlots = plots.ErrorPlots;

                graphs.Add(new TimelineResultGraphValueItem()
                {
                    BeforeDayValue = timing.Key,
                    LineSeries = lines,
                    ColumnSeries = new SeriesCollection { Model.CreateClumnSeries(plots.ErrorPlots, errorBrush) },
                    Formatter = formatter,
                    // 誤差の棒グラフはX軸が点の番号
                    ErrorFormatter = idx => (0 <= idx && idx < errorPlots.Count) ? errorPlots[(int)idx].DateTime.ToString("yyyy/MM/dd HH:mm") : string.Empty,
                    MinValueX = dates.Any() ? dates.Min() : double.NaN,
                    MaxValueX = dates.Any() ? dates.Max() : double.NaN,
                    MinValueY = values.Any() ? values.Min(p => p.Value) : double.NaN,
                    MaxValueY = values.Any() ? values.Max(p => p.Value) : double.NaN,
                    ErrorGraphMinValueX = double.NaN,
                    ErrorGraphMaxValueX = double.NaN,
                });
            }
            // The finished collection is swapped in at once, so the view sees a single property
            // change.
            SeriesGraphCollection = graphs;
        }
    }
}
