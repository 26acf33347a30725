/*
 * Builds the data behind the timeline-forecast settings screen: combo box items for the forecast
 * series, lag-feature check boxes and forecast-period choices, plus LiveCharts lines, axis
 * sections and legend items for the history chart. Paired overloads take either a DataInsight or a
 * Training and read the core analysis objects reachable from them. CreateGraphPlots samples every
 * series into a name-keyed dictionary and reports the Y range, the longest forecastable length and
 * the largest time-unit interval. CreateSeries and CreateLegendCollection then walk that
 * dictionary in the same order, so each line and its legend entry share one GraphColor key.
 */
using LiveCharts;
using LiveCharts.Wpf;
using SodaCoreWrapper;
using SodaGui.Constants;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SodaGui.Models
{
    /// <summary>
    /// Holds no state apart from the constant below; every method works only on its arguments and
    /// the objects they reach, so one instance can serve repeated calls.
    /// </summary>
    public class TimelineModelEditSettingModel
    {
        #region プロパティ

        /// <summary>
        /// 初期で取得するデータ数
        /// </summary>
        private const int basePlotsCount = 1000;

        #endregion

        #region メソッド

        /// <summary>
        /// 予測対象表示に用いるデータの初期取得
        /// </summary>
        /// <param name="tm"></param>
        public void InitializeFirstTimelineData(Training tm)
        {
            // Passes the training file path, timeline column name, prediction target name and the
            // 1000-point budget to the core loader; nothing is returned, so any result stays on
            // tm.Core.
            tm.Core.LoadTimelineDataInitialize(tm.TrainingDataPath, tm.TimelineTargetName, tm.PredictionTargetName, basePlotsCount);
        }

        /// <summary>
        /// 候補系列コンボボックスに表示する要素を作成
        /// </summary>
        /// <param name="seriesCmb"></param>
        /// <param name="insight"></param>
        public void GetPredSeriesCollection(ObservableCollection<ComboBoxItemContext> seriesCmb, DataInsight insight)
        {
            // Forwards the insight's column list and names to the list-based overload, which does
            // the filtering.
            GetPredSeriesCollection(seriesCmb, insight.TrainingDatas, insight.TimelineTargetName, insight.PredictionTargetName);
        }

        /// <summary>
        /// 候補系列コンボボックスに表示する要素を作成
        /// </summary>
        /// <param name="seriesCmb"></param>
        /// <param name="tm"></param>
        public void GetPredSeriesCollection(ObservableCollection<ComboBoxItemContext> seriesCmb, Training tm)
        {
            // Forwards the training's column list and names to the list-based overload, which does
            // the filtering.
            GetPredSeriesCollection(seriesCmb, tm.TrainingDatas, tm.TimelineTargetName, tm.PredictionTargetName);
        }

        /// <summary>
        /// 候補系列コンボボックスに表示する要素を作成
        /// </summary>
        /// <param name="seriesCmb"></param>
        /// <param name="trainingDatas"></param>
        /// <param name="timelineTargetName"></param>
        /// <param name="predictionTargetName"></param>
        public void GetPredSeriesCollection(ObservableCollection<ComboBoxItemContext> seriesCmb, List<TrainingData> trainingDatas, string timelineTargetName, string predictionTargetName)
        {
            // A null collection is skipped entirely, so the no-target entry is not added either.
            if (seriesCmb != null)
            {
                // Clearing first means repeated calls rebuild the list instead of appending
                // duplicates.
                seriesCmb.Clear();

                // A null or empty column list skips straight to the no-target entry, leaving it as
                // the only choice with value 0.
                if (trainingDatas != null && trainingDatas.Any())
                {
                    // Columns are taken in list order; each item's value is the collection count
                    // at the moment it is added, so values run 0, 1, 2 and match positions.
                    for (int index = 0; index < trainingDatas.Count; index++)
                    {
                        // カテゴリ数が20以下の項目が対象
                        if (trainingDatas[index].UniqueCount <= 20 && !trainingDatas[index].Name.Equals(timelineTargetName) && !trainingDatas[index].Name.Equals(predictionTargetName) && trainingDatas[index].IsUsed)
                        {
                            // 慣性系列として活用可能な系列
                            seriesCmb.Add(new ComboBoxItemContext(trainingDatas[index].Name, seriesCmb.Count));
                        }
                    }
                }

                // The no-target entry is always appended last here, even when candidates exist.
                // Example: two used columns with at most 20 unique values that are neither the
                // timeline nor the prediction column get values 0 and 1, and this entry gets 2.
                // Its display text is compared against the selected name further down to mean an
                // empty series name.
                seriesCmb.Add(new ComboBoxItemContext(Resources.IDS_TimelineEdit_PredSeries_NoTarget, seriesCmb.Count));
            }
        }

        /// <summary>
        /// 候補系列コンボボックスに表示する要素を作成
        /// </summary>
        /// <param name="seriesCmb"></param>
        /// <param name="insight"></param>
        public void GetCorePredSeriesCollections(ObservableCollection<ComboBoxItemContext> seriesCmb, DataInsight insight)
        {
            // Same null guard as the list-based overload, but candidates come from the core's
            // timeline context instead of a unique-count filter.
            if (seriesCmb != null)
            {
                seriesCmb.Clear();
                // Null is passed straight through to the core query; the returned wrapper is read
                // with GetSize and GetAt.
                ColumnListWrapper seriesCandidates = insight.TlInfoCtx.GetSeriesCandidateColumnList(null);
                List<string> candidateColumnNames = new List<string>();
                // Names are copied into a managed list first and added to the combo box in a
                // second pass, in the order the core returned them.
                for (int index = 0; index < seriesCandidates.GetSize(); index++)
                {
                    candidateColumnNames.Add(seriesCandidates.GetAt(index).GetColumnName().GetStr());
                }
                foreach (var series in candidateColumnNames)
                {
                    // 慣性系列として活用可能な系列
                    seriesCmb.Add(new ComboBoxItemContext(series, seriesCmb.Count));
                }

                // Unlike the list-based overload, the no-target entry is added only when the core
                // offers no candidates, so the combo box is never left empty.
                if (!seriesCmb.Any())
                {
                    seriesCmb.Add(new ComboBoxItemContext(Resources.IDS_TimelineEdit_PredSeries_NoTarget, seriesCmb.Count));
                }
            }
        }

        /// <summary>
        /// 候補系列コンボボックスに表示する要素を作成
        /// </summary>
        /// <param name="seriesCmb"></param>
        /// <param name="tm"></param>
        public void GetCorePredSeriesCollections(ObservableCollection<ComboBoxItemContext> seriesCmb, Training tm)
        {
            if (seriesCmb != null)
            {
                // Rebuilds the list from scratch on each call.
                seriesCmb.Clear();
                
                // Candidates come from the analysis result, checked against the timeline column
                // list stored on tm.Core; the numeric limit is passed unchanged.
                ColumnListWrapper seriesCandidates = tm.Core.TLAnalysisResult.CheckSelectableColumnsAsForecastSeries(tm.Core.TimelineColumnListWrapper, 1000000L);
                List<string> candidateColumnNames = new List<string>();
                for (int index = 0; index < seriesCandidates.GetSize(); index++)
                {
                    candidateColumnNames.Add(seriesCandidates.GetAt(index).GetColumnName().GetStr());
                }
                foreach (var series in candidateColumnNames)
                {
                    // 慣性系列として活用可能な系列
                    seriesCmb.Add(new ComboBoxItemContext(series, seriesCmb.Count));
                }

                // As in the DataInsight overload, the no-target fallback with value 0 is added
                // only when nothing qualifies.
                if (!seriesCmb.Any())
                {
                    seriesCmb.Add(new ComboBoxItemContext(Resources.IDS_TimelineEdit_PredSeries_NoTarget, seriesCmb.Count));
                }
            }
        }

        /// <summary>
        /// 時系列グラフ描画に用いるデータを作成
        /// </summary>
        /// <returns></returns>
        public bool CreateGraphPlots(Dictionary<string, List<DateModel>> plotsDataDic, string predSeriesName, DataInsight tm, PredPeriodUnit type, out double minValueY, out double maxValueY,
            out int maxForcastableLength, out long timeUnitInterval)
        {
            // Stays true on every normal return; failures leave through an exception instead.
            bool returnVal = true;
            // Min and max both start at 0, so the reported Y range always includes zero: values
            // all between 5 and 10 give 0 to 10, values between -3 and -1 give -3 to 0.
            double minValue = 0;
            double maxValue = 0;
            // Running maxima across all series for forecastable length and time-unit interval;
            // both stay 0 if no series is read.
            int maxForecast = 0;
            long maxInterval = 0L;

            try
            {
                // The caller's dictionary is emptied first, so afterwards it holds only this
                // call's series; Dictionary.Add below throws if a series name repeats.
                plotsDataDic.Clear();

                // Commits the selected series column, then fetches its column info and prepares
                // its statistics, all before any series or iterator is read from it.
                tm.TlInfoCtx.CommitSeriesColumn(predSeriesName, null);
                TLForecastSeriesColumnInfoWrapper columnInfo = tm.TlInfoCtx.GetTLForecastSeriesColumnInfo();
                columnInfo.PrepareSeriesStatistics();

                // The no-target display text maps to an empty name; here that only decides what is
                // recorded as the series count below.
                string targetSeriesName = predSeriesName.Equals(Resources.IDS_TimelineEdit_PredSeries_NoTarget) ? "" : predSeriesName;

                CoreStringListWrapper seriesNames = columnInfo.GetSeriesNameList();
                List<CoreStringWrapper> advisedSeriesNames = new List<CoreStringWrapper>();
                // Copies the core list into a managed list so it can be counted and walked with
                // foreach.
                for (int id = 0; id < seriesNames.GetSize(); id++)
                {
                    advisedSeriesNames.Add(seriesNames.GetAt(id));
                }
                // Records 0 when no target series is selected, otherwise the number of series the
                // core returned.
                tm.TimelineSeriesNumBefore = string.IsNullOrEmpty(targetSeriesName) ? 0 : advisedSeriesNames.Count;

                // Per-series budget by integer division: 3 series get 333 points each, 4 get 250,
                // 1000 get 1.
                int count = basePlotsCount / advisedSeriesNames.Count();

                foreach (var series in advisedSeriesNames)
                {
                    List<DateModel> graphPlots = new List<DateModel>();
                    TLForecastSeriesItemWrapper targetSeries = columnInfo.GetSeries(series);
                    TimeStampStatisticsWrapper timeStampStat = targetSeries.GetSeriesTimeStampStat();
                    int maxForcastableOfTargetSeries = timeStampStat.GetMaxForcastableLength();
                    // The reported forecastable length is the longest of any series, not that of
                    // one chosen series.
                    if (maxForecast < maxForcastableOfTargetSeries)
                    {
                        maxForecast = maxForcastableOfTargetSeries;
                    }
                    long timeUnitIntervalOfTargetSeries = timeStampStat.GetTimeUnitInterval();
                    // Likewise the largest time-unit interval across series is kept.
                    if (maxInterval < timeUnitIntervalOfTargetSeries)
                    {
                        maxInterval = timeUnitIntervalOfTargetSeries;
                    }

                    TLForecastSeriesDataIteratorWrapper dataIterator = targetSeries.GetSeriesDataIterator();
                    bool hasNext = true;
                    // Total row count of this series, used only to choose the sampling step.
                    long totalCount = dataIterator.GetTotalCount();
                    double miniCount = 1;
                    // Series within the budget keep every point (step 1); longer ones use a step
                    // of ceil(total / budget). Example: budget 250 with 1000 rows gives step 4 and
                    // keeps rows 0, 4, 8 and so on, 250 points; 1001 rows give step 5 and 201
                    // points.
                    if (count < totalCount)
                    {
                        miniCount = Math.Ceiling((double)totalCount / (double)count);
                    }
                    int i = 0;
                    // GetAndNext is called at least once, and the point from the call that returns
                    // false is still processed before the loop ends.
                    while (hasNext)
                    {
                        long timeUnitIdx;
                        double timeStampUnixSec, data;
                        hasNext = dataIterator.GetAndNext(out timeUnitIdx, out timeStampUnixSec, out data);
                        // Only sampled rows update min and max and become plot points, so skipped
                        // rows never widen the reported Y range.
                        if (i == totalCount || i % miniCount == 0)
                        {
                            if (data < minValue)
                            {
                                minValue = data;
                            }
                            if (maxValue < data)
                            {
                                maxValue = data;
                            }

                            // Row-based data has no real timestamps: the row index becomes that
                            // many minutes after DateTime's year-1 origin, so row 3 is 00:03 on
                            // 0001-01-01. Other units convert the Unix seconds to local time.
                            DateTime dateTime = type == PredPeriodUnit.Row ? new DateTime(timeUnitIdx * TimeSpan.FromMinutes(1).Ticks) : DateTimeOffset.FromUnixTimeSeconds((long)timeStampUnixSec).LocalDateTime;
                            DateModel dtm = new DateModel()
                            {
                                DateTime = dateTime,
                                Value = data
                            };
                            graphPlots.Add(dtm);
                        }
                        i++;
                    }

                    // Stored under the core's series name; this insertion order is the order
                    // CreateSeries and CreateLegendCollection later follow.
                    plotsDataDic.Add(series.GetStr(), graphPlots);

                    returnVal = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Assigned in finally so the out parameters are set on every path, including when
                // an exception propagates.
                minValueY = minValue;
                maxValueY = maxValue;
                maxForcastableLength = maxForecast;
                timeUnitInterval = maxInterval;
            }

            return returnVal;
        }

        /// <summary>
        /// 時系列グラフ描画に用いるデータを作成
        /// </summary>
        /// <returns></returns>
        public bool CreateGraphPlots(Dictionary<string, List<DateModel>> plotsDataDic, string predSeriesName, Training tm, PredPeriodUnit type, out double minValueY, out double maxValueY,
            out int maxForcastableLength, out long timeUnitInterval)
        {
            // Same sampling and range logic as the DataInsight overload; only the source of the
            // column info differs.
            bool returnVal = true;
            double minValue = 0;
            double maxValue = 0;
            int maxForecast = 0;
            long maxInterval = 0L;

            try
            {
                plotsDataDic.Clear();

                // Builds the column info and stores it on
                // tm.Core.TLForecastSeriesColumnInfoWrapper, which the following lines read back,
                // so this call has to come first.
                PrepareSeriesColumnInfoWrap(tm, predSeriesName);
                string targetSeriesName = predSeriesName.Equals(Resources.IDS_TimelineEdit_PredSeries_NoTarget) ? "" : predSeriesName;

                // Series names come from the column info just stored by
                // PrepareSeriesColumnInfoWrap.
                CoreStringListWrapper seriesNames = tm.Core.TLForecastSeriesColumnInfoWrapper.GetSeriesNameList();
                List<CoreStringWrapper> advisedSeriesNames = new List<CoreStringWrapper>();
                for (int id = 0; id < seriesNames.GetSize(); id++)
                {
                    advisedSeriesNames.Add(seriesNames.GetAt(id));
                }
                // 0 for no target, otherwise the series count, exactly as in the other overload.
                tm.TimelineSeriesNumBefore = string.IsNullOrEmpty(targetSeriesName) ? 0 : advisedSeriesNames.Count;

                // Example: 4 series leave 250 points for each.
                int count = basePlotsCount / advisedSeriesNames.Count();

                foreach (var series in advisedSeriesNames)
                {
                    List<DateModel> graphPlots = new List<DateModel>();
                    TLForecastSeriesItemWrapper targetSeries = tm.Core.TLForecastSeriesColumnInfoWrapper.GetSeries(series);
                    TimeStampStatisticsWrapper timeStampStat = targetSeries.GetSeriesTimeStampStat();
                    int maxForcastableOfTargetSeries = timeStampStat.GetMaxForcastableLength();
                    if (maxForecast < maxForcastableOfTargetSeries)
                    {
                        maxForecast = maxForcastableOfTargetSeries;
                    }
                    long timeUnitIntervalOfTargetSeries = timeStampStat.GetTimeUnitInterval();
                    if (maxInterval < timeUnitIntervalOfTargetSeries)
                    {
                        maxInterval = timeUnitIntervalOfTargetSeries;
                    }

                    TLForecastSeriesDataIteratorWrapper dataIterator = targetSeries.GetSeriesDataIterator();
                    bool hasNext = true;
                    long totalCount = dataIterator.GetTotalCount();
                    double miniCount = 1;
                    // The step stays 1 unless the series exceeds its share of the budget.
                    if (count < totalCount)
                    {
                        miniCount = Math.Ceiling((double)totalCount / (double)count);
                    }
                    int i = 0;
                    while (hasNext)
                    {
                        long timeUnitIdx;
                        double timeStampUnixSec, data;
                        hasNext = dataIterator.GetAndNext(out timeUnitIdx, out timeStampUnixSec, out data);
                        if (i == totalCount || i % miniCount == 0)
                        {
                            if (data < minValue)
                            {
                                minValue = data;
                            }
                            if (maxValue < data)
                            {
                                maxValue = data;
                            }

                            // Axis time is minutes from year 1 per row for row-based units and
                            // local time from Unix seconds otherwise, identical to the other
                            // overload.
                            DateTime dateTime = type == PredPeriodUnit.Row ? new DateTime(timeUnitIdx * TimeSpan.FromMinutes(1).Ticks) : DateTimeOffset.FromUnixTimeSeconds((long)timeStampUnixSec).LocalDateTime;
                            DateModel dtm = new DateModel()
                            {
                                DateTime = dateTime,
                                Value = data
                            };
                            graphPlots.Add(dtm);
                        }
                        i++;
                    }

                    // Each series name becomes one key holding its sampled points.
                    plotsDataDic.Add(series.GetStr(), graphPlots);

                    returnVal = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Set in finally so callers get the running values on every path.
                minValueY = minValue;
                maxValueY = maxValue;
                maxForcastableLength = maxForecast;
                timeUnitInterval = maxInterval;
            }

            return returnVal;
        }

        /// <summary>
        /// 選択されている予測対象系列を元に、TLForecastSeriesColumnInfoWrapperを保持しておく
        /// </summary>
        /// <param name="tm"></param>
        /// <param name="seriesName"></param>
        public void PrepareSeriesColumnInfoWrap(Training tm, string seriesName)
        {
            // The no-target display text becomes an empty core string, which is what goes to the
            // core as the series column when no series is selected.
            CoreStringWrapper predSeriesName = SodaCoreWrapperUtility.ConvertCoreStringWrap(seriesName.Equals(Resources.IDS_TimelineEdit_PredSeries_NoTarget) ? "" : seriesName, tm.Core);
            CoreStringWrapper timelineTargetName = SodaCoreWrapperUtility.ConvertCoreStringWrap(tm.PredictionTargetName, tm.Core);

            // A new column info is created from the timeline column list on every call and
            // replaces whatever was stored before.
            TLForecastSeriesColumnInfoWrapper columnInfo = tm.Core.TLAnalysisResult.CreateForecastSeriesColumnInfo(tm.Core.TimelineColumnListWrapper, predSeriesName);
            // Statistics are prepared before storing, so later readers such as CreateGraphPlots
            // can query timestamp statistics and iterators straight away.
            columnInfo.PrepareSeriesStatistics();
            tm.Core.TLForecastSeriesColumnInfoWrapper = columnInfo;
        }

        /// <summary>
        /// ラインチャートSeriesCollectionの作成
        /// </summary>
        public SeriesCollection CreateSeries(Dictionary<string, List<DateModel>> graphDic, DateTime predPeriodStartDay, DateTime predPeriodEndDay, SeriesCollection sc, SectionsCollection sections,
            bool hasInterval, Dictionary<string, List<DateModel>> predictGraphDic = null, Dictionary<string, List<DateModel>> ubPredPlots = null,
            Dictionary<string, List<DateModel>> lbPredPlots = null, bool needPredictiveDashLine = true)
        {
            // Color numbering starts at 1 to match the GraphColor1, GraphColor2 and later keys,
            // the same numbering CreateLegendCollection uses, so each legend swatch matches its
            // line.
            int index = 1;
            // Only the first DrawableMaxSeriesCount entries, in dictionary order, are drawn; the
            // rest appear only in the legend's overflow entry.
            var plotDic = graphDic.Take(CommonConstants.DrawableMaxSeriesCount).ToDictionary(pair => pair.Key, pair => pair.Value);
            // Largest absolute value over every drawn point, used only to size the flat interval
            // lines.
            double maxValue = plotDic.Max(pair => pair.Value.Max(val => Math.Abs(val.Value)));
            // Equals 5% of that maximum: a maximum of 200 gives 10, so interval lines sit 10 above
            // and 10 below the last value.
            double intervalValue = maxValue - maxValue * 0.95;
            foreach (var kvp in plotDic)
            {
                // 描画対象１つごとにDataContext=MainWindowVM内の"GraphColor"+(index++)を使う
                string colorKey = "GraphColor" + index.ToString();
                // Looked up as a static color resource and cast with as, so a resource that is not
                // a Brush leaves the stroke null.
                Brush graphColor = GetStaticColorResource(colorKey) as Brush;

                // 描画指示
                LineSeries series = new LineSeries() {
                    Values = new ChartValues<DateModel>(),
                    LineSmoothness = 0,
                    Fill = Brushes.Transparent,
                    Stroke = graphColor,
                    PointForeground = graphColor,
                    PointGeometrySize = 0,
                    Title = kvp.Key
                };

                // The observed points are copied into the line in their stored order.
                foreach (var value in kvp.Value)
                {
                    series.Values.Add(value);
                }
                // Each series adds its observed line first; any prediction, placeholder or bound
                // lines follow it in the collection.
                sc.Add(series);

                // A real prediction for this key takes priority over the flat placeholder lines.
                if (predictGraphDic != null && predictGraphDic.ContainsKey(kvp.Key))
                {
                    // 描画指示
                    LineSeries predictSeries = new LineSeries()
                    {
                        Values = new ChartValues<DateModel>(),
                        LineSmoothness = 0,
                        Fill = Brushes.Transparent,
                        Stroke = graphColor,
                        PointForeground = graphColor,
                        PointGeometrySize = 0,
                        Title = kvp.Key
                    };

                    // The last observed point is prepended so the prediction line starts exactly
                    // where the observed line ends, without a gap.
                    predictSeries.Values.Add(kvp.Value.LastOrDefault());
                    foreach (var value in predictGraphDic[kvp.Key])
                    {
                        predictSeries.Values.Add(value);
                    }

                    sc.Add(predictSeries);
                }
                else
                {
                    // With no prediction, a flat placeholder can be drawn instead;
                    // needPredictiveDashLine false suppresses it and its interval lines.
                    if (needPredictiveDashLine)
                    {
                        // The placeholder holds the last observed value across three points: last
                        // observed date, period start, period end. Example: last value 42 gives a
                        // dashed line at 42 through the forecast period.
                        double lastValue = kvp.Value.LastOrDefault().Value;
                        List<DateModel> predPeriodStartEnd = new List<DateModel>();
                        predPeriodStartEnd.Add(new DateModel()
                        {
                            DateTime = kvp.Value.LastOrDefault().DateTime,
                            Value = lastValue
                        }); ;
                        predPeriodStartEnd.Add(new DateModel() { DateTime = predPeriodStartDay, Value = lastValue });
                        predPeriodStartEnd.Add(new DateModel() { DateTime = predPeriodEndDay, Value = lastValue });

                        // 予測区間のなし推定値ライン
                        LineSeries noInterval = new LineSeries()
                        {
                            Values = new ChartValues<DateModel>(),
                            LineSmoothness = 0,
                            Fill = Brushes.Transparent,
                            Stroke = graphColor,
                            StrokeThickness = 0.8,
                            PointForeground = graphColor,
                            PointGeometrySize = 0,
                            Title = kvp.Key
                        };
                        // The 4-on, 4-off dash separates the placeholder from the solid observed
                        // line.
                        noInterval.StrokeDashArray = new DoubleCollection() { 4, 4 };
                        foreach (var value in predPeriodStartEnd)
                        {
                            noInterval.Values.Add(value);
                        }
                        sc.Add(noInterval);
                        // Interval lines accompany only the placeholder, never a real prediction,
                        // and only when hasInterval is true.
                        if (hasInterval)
                        {
                            // Builds one flat line from period start to period end at lastValue
                            // plus the offset and adds it to sc; it captures lastValue, graphColor
                            // and the current key.
                            Action<double, double, Brush, bool> createIntervalLines = (offset, thickness, stroke, isDashLine) => {
                                List<DateModel> intervalSet = new List<DateModel>();
                                intervalSet.Add(new DateModel() { DateTime = predPeriodStartDay, Value = (lastValue + offset) });
                                intervalSet.Add(new DateModel() { DateTime = predPeriodEndDay, Value = (lastValue + offset) });
                                LineSeries line = new LineSeries()
                                {
                                    Values = new ChartValues<DateModel>(),
                                    LineSmoothness = 0,
                                    Fill = Brushes.Transparent,
                                    Stroke = stroke,
                                    StrokeThickness = thickness,
                                    PointForeground = graphColor,
                                    PointGeometrySize = 0,
                                    Title = kvp.Key
                                };
                                if(isDashLine)
                                    line.StrokeDashArray = new DoubleCollection() { 4, 4 };
                                foreach (var value in intervalSet)
                                {
                                    line.Values.Add(value);
                                }
                                sc.Add(line);
                            };

                            // 予測区間のライン
                            createIntervalLines(intervalValue, 0.8, graphColor, true);
                            // The negated offset mirrors the upper line below the last value.
                            createIntervalLines(intervalValue * -1, 0.8, graphColor, true);
                        }
                    }
                }

                // 予測区間のライン
                if (ubPredPlots != null && ubPredPlots.ContainsKey(kvp.Key) && lbPredPlots != null && lbPredPlots.ContainsKey(kvp.Key))
                {
                    // 描画指示
                    LineSeries ubSeries = new LineSeries()
                    {
                        Values = new ChartValues<DateModel>(),
                        LineSmoothness = 0,
                        Fill = Brushes.Transparent,
                        Stroke = graphColor,
                        StrokeDashArray = new DoubleCollection() { 2, 2 },
                        PointForeground = graphColor,
                        PointGeometrySize = 0,
                        Title = kvp.Key
                    };

                    // Bounds are drawn only when both dictionaries contain this key, so a lone
                    // upper or lower bound is ignored; both use a finer 2-on, 2-off dash than the
                    // placeholder.
                    foreach (var value in ubPredPlots[kvp.Key])
                    {
                        ubSeries.Values.Add(value);
                    }

                    // 描画指示
                    LineSeries lbSeries = new LineSeries()
                    {
                        Values = new ChartValues<DateModel>(),
                        LineSmoothness = 0,
                        Fill = Brushes.Transparent,
                        Stroke = graphColor,
                        StrokeDashArray = new DoubleCollection() { 2, 2 },
                        PointForeground = graphColor,
                        PointGeometrySize = 0,
                        Title = kvp.Key
                    };

                    foreach (var value in lbPredPlots[kvp.Key])
                    {
                        lbSeries.Values.Add(value);
                    }
                    // The upper bound is added before the lower bound, after this series' other
                    // lines.
                    sc.Add(ubSeries);
                    sc.Add(lbSeries);
                }

                // Advances the color number for every drawn series, whatever lines it produced,
                // keeping colors aligned with legend positions.
                index++;
            }

            // Returns the same collection that was passed in, now holding the added lines.
            return sc;
        }

        /// <summary>
        /// 予測期間の開始・終了境界のセクション線と、期間内を塗りつぶす範囲を作成する。
        /// </summary>
        /// <param name="lineSections"></param>
        /// <param name="rangeSections"></param>
        /// <param name="series"></param>
        /// <param name="rangeStartVal"></param>
        /// <param name="rangeEndVal"></param>
        /// <param name="maxYValue"></param>
        /// <param name="isDispPeriodStart"></param>
        /// <param name="periodStartLabelSection"></param>
        public void CreateRangeSections(SectionsCollection lineSections, SectionsCollection rangeSections, SeriesCollection series, DateTime rangeStartVal, DateTime rangeEndVal, double maxYValue, bool isDispPeriodStart, out AxisSection periodStartLabelSection)
        {
            // 開始境界と終了境界の線部分を作ります
            var daysBeforeParts = GraphUtility.CreateSectionPair((Brush)GetStaticColorResource("ColorAccent"), rangeStartVal.ConvertTimeValue(), false, 1);
            // Each boundary is drawn as the pair of sections CreateSectionPair returns, both put
            // into the line collection; dates become axis values through ConvertTimeValue.
            lineSections.Add(daysBeforeParts.Item1);
            lineSections.Add(daysBeforeParts.Item2);
            var daysAfterParts = GraphUtility.CreateSectionPair((Brush)GetStaticColorResource("ColorAccent"), rangeEndVal.ConvertTimeValue(), false, 1);
            lineSections.Add(daysAfterParts.Item1);
            lineSections.Add(daysAfterParts.Item2);

            // The start label is optional: when shown, its second section is handed back through
            // the out parameter; otherwise the out value is null.
            if (isDispPeriodStart)
            {
                // 予測開始日のラベルを表示するため、セクションを追加する
                var periodStartSection = GraphUtility.CreateSectionPair(Brushes.Transparent, rangeStartVal.ConvertTimeValue(), true, 1);
                rangeSections.Add(periodStartSection.Item1);
                rangeSections.Add(periodStartSection.Item2);
                periodStartLabelSection = periodStartSection.Item2;
            }
            else
            {
                periodStartLabelSection = null;
            }

            // 予測終了日のラベルを表示するため、セクションを追加する
            var periodEndSection = GraphUtility.CreateSectionPair(Brushes.Transparent, rangeEndVal.ConvertTimeValue(), true, 1);
            // The end label sections are always added, with a transparent brush and the label flag
            // set.
            rangeSections.Add(periodEndSection.Item1);
            rangeSections.Add(periodEndSection.Item2);

            // 予測期間を塗りつぶす範囲
            LineSeries areaRange = new LineSeries() {
                Values = new ChartValues<DateModel>(),
                Stroke = Brushes.Transparent,
                Fill = (Brush)GetStaticColorResource("GraphRangeFillColor"),
                PointGeometrySize = 0,
            };

            // The filled area is a transparent-stroke line with two points at maxYValue, one at
            // each boundary date, carrying the range fill color.
            DateModel cDateTargetPred = new DateModel() { DateTime = rangeStartVal, Value = maxYValue };
            areaRange.Values.Add(cDateTargetPred);
            DateModel dDateTargetPred = new DateModel() { DateTime = rangeEndVal, Value = maxYValue };

            areaRange.Values.Add(dDateTargetPred);
            // It goes into the series collection rather than the sections, so it is drawn as chart
            // data.
            series.Add(areaRange);
        }

        /// <summary>
        /// グラフのレジェンドを作成
        /// </summary>
        /// <param name="graphDic"></param>
        /// <returns></returns>
        public ObservableCollection<LegendItem> CreateLegendCollection(Dictionary<string, List<DateModel>> graphDic)
        {
            ObservableCollection<LegendItem> legendItems = new ObservableCollection<LegendItem>();
            int index = 1;
            // Number of series beyond the drawable limit; zero or a negative number means nothing
            // is hidden.
            int excludeCount = graphDic.Count - CommonConstants.DrawableMaxSeriesCount;
            var plotDic = graphDic.Take(CommonConstants.DrawableMaxSeriesCount).ToDictionary(pair => pair.Key, pair => pair.Value);
            // Walks graphDic in the same order CreateSeries takes its first entries, so legend
            // item n and line n share the GraphColor key numbered n.
            foreach (var kvp in graphDic)
            {
                // 描画対象１つごとにDataContext=MainWindowVM内の"GraphColor"+(index++)を使う
                string colorKey = "GraphColor" + index.ToString();
                var legend = new LegendItem()
                {
                    Text = kvp.Key,
                    Brush = (Brush)GetStaticColorResource(colorKey)
                };
                legendItems.Add(legend);
                index++;
                // index has already moved past the item just added, so the loop stops after
                // exactly DrawableMaxSeriesCount items; with a limit of 20 and 25 series, 20
                // colored items are made.
                if (index > CommonConstants.DrawableMaxSeriesCount)
                {
                    break;
                }
            }

            // One extra text-only entry then reports the hidden count, 5 in that example, in the
            // dark color with no swatch.
            if (excludeCount > 0)
            {
                var afterTwentyLegend = new LegendItem()
                {
                    Text = string.Format("他{0}件", excludeCount),
                    Brush = (Brush)GetStaticColorResource("ColorDark"),
                    IsShowColorImage = false
                };
                legendItems.Add(afterTwentyLegend);
            }

            return legendItems;
        }

        /// <summary>
        /// 影響度算出セクションの作成
        /// </summary>
        /// <param name="lineSC"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        public void CreateStartEndSection(SectionsCollection lineSC, double startValue, double endValue)
        {
            Tuple<AxisSection, AxisSection> start = GraphUtility.CreateSectionPair((Brush)GetStaticColorResource("ColorDark_70"), startValue, false);
            Tuple<AxisSection, AxisSection> end = GraphUtility.CreateSectionPair((Brush)GetStaticColorResource("ColorDark_70"), endValue, false);
            // Both first sections are added before both second sections, giving the order start
            // first, end first, start second, end second.
            lineSC.Add(start.Item1);
            lineSC.Add(end.Item1);
            lineSC.Add(start.Item2);
            lineSC.Add(end.Item2);
        }

        /// <summary>
        /// Adds one section pair at point with the given brush, label flag and thickness, and
        /// returns the second section of the pair through the out parameter, as CreateRangeSections
        /// does for its start label.
        /// </summary>
        public void CreateSection(SectionsCollection sections, double point, Brush brush, bool isShowDataLabel, double strokeThickness, out AxisSection labelSection)
        {
            Tuple<AxisSection, AxisSection> section = GraphUtility.CreateSectionPair(brush, point, isShowDataLabel, strokeThickness);
            sections.Add(section.Item1);
            sections.Add(section.Item2);
            labelSection = section.Item2;
        }

        /// <summary>
        /// 予測間隔のコンボボックスに表示する内容を取得
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        public PredPeriodUnit GetPeriodUnit(Training tm)
        {
            var retUnit = PredPeriodUnit.Default;
            // Maps the core's time-unit ID to the screen's unit; MONTH and EOM both become Month,
            // and any unlisted ID falls back to Default.
            switch (tm.Core.TLAnalysisResult.GetTimeUnitID())
            {

                case TimeUnitType.YEAR:
                    retUnit = PredPeriodUnit.Year;
                    break;
                case TimeUnitType.MONTH:
                case TimeUnitType.EOM:
                    retUnit = PredPeriodUnit.Month;
                    break;
                case TimeUnitType.DAY:
                    retUnit = PredPeriodUnit.Day;
                    break;
                case TimeUnitType.HOUR:
                    retUnit = PredPeriodUnit.Hour;
                    break;
                case TimeUnitType.MINUTE:
                    retUnit = PredPeriodUnit.Minute;
                    break;
                case TimeUnitType.DATAORDER:
                    retUnit = PredPeriodUnit.Row;
                    break;
                default:
                    retUnit = PredPeriodUnit.Default;
                    break;
            }

            return retUnit;
        }

        /// <summary>
        /// 予測間隔のコンボボックスに表示する内容を作成
        /// </summary>
        public List<int> CreateDefaultPredPeriodInfo(ObservableCollection<ComboBoxItemContext> predFromCmb, ObservableCollection<ComboBoxItemContext> predToCmb, PredPeriodUnit unit, out string unitNameText)
        {
            // Both combo boxes are cleared and refilled with numbers from 1 up to a per-unit
            // maximum.
            List<int> periodList = new List<int>();
            predFromCmb.Clear();
            predToCmb.Clear();
            string unitText = string.Empty;
            string afterText = Resources.IDS_TimelineEdit_PredPeriodUnit_After;
            int maxCount = 0;
            // Maximum choices per unit: 50 years, 24 months, 50 days, 100 hours, 100 minutes, 50
            // rows. Default matches no case, leaving 0 items and an empty unit text.
            switch (unit)
            {
                case PredPeriodUnit.Year:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Year;
                    maxCount = 50;
                    break;
                case PredPeriodUnit.Month:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Month;
                    maxCount = 24;
                    break;
                case PredPeriodUnit.Day:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Day;
                    maxCount = 50;
                    break;
                case PredPeriodUnit.Hour:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Hour;
                    maxCount = 100;
                    break;
                case PredPeriodUnit.Minute:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Minute;
                    maxCount = 100;
                    break;
                case PredPeriodUnit.Row:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_RowNum;
                    maxCount = 50;
                    // Row units replace the suffix text as well as the unit text.
                    afterText = Resources.IDS_TimelineEdit_PredPeriodUnit_Row;
                    break;
            }

            for (int i = 1; i <= maxCount; i++)
            {
                // The label is the number, unit text and suffix joined; the value is the number
                // itself, and one shared instance goes into both combo boxes.
                ComboBoxItemContext cbic = new ComboBoxItemContext(string.Format("{0}{1}{2}", i.ToString(), unitText, afterText), i);
                predFromCmb.Add(cbic);
                predToCmb.Add(cbic);
                periodList.Add(i);
            }

            // The bare unit text is also returned through the out parameter.
            unitNameText = unitText;
            return periodList;
        }

        /// <summary>
        /// 慣性系列初期状態作成
        /// </summary>
        /// <param name="tm"></param>
        /// <param name="selectedSeriesName"></param>
        /// <returns></returns>
        public ObservableCollection<CheckBoxItem> CreateDefaultLagFeatureItem(Training tm, string selectedSeriesName)
        {
            ObservableCollection<CheckBoxItem> lagFeatureItem = new ObservableCollection<CheckBoxItem>();
            // A null or empty column list yields an empty collection rather than null.
            if (tm.TrainingDatas != null && tm.TrainingDatas.Any())
            {
                for (int index = 0; index < tm.TrainingDatas.Count; index++)
                {
                    // Candidates are used columns other than the timeline column, the prediction
                    // target and the currently selected series; every box starts unchecked.
                    if (!tm.TrainingDatas[index].Name.Equals(tm.TimelineTargetName) && !tm.TrainingDatas[index].Name.Equals(tm.PredictionTargetName) && !tm.TrainingDatas[index].Name.Equals(selectedSeriesName) && tm.TrainingDatas[index].IsUsed)
                    {
                        // 時系列・予測対象・選択系列を除いて候補とする
                        CheckBoxItem lagFeatNm = new CheckBoxItem(false, tm.TrainingDatas[index].Name);
                        lagFeatureItem.Add(lagFeatNm);
                    }
                }
            }

            return lagFeatureItem;
        }

        /// <summary>
        /// 慣性系列初期状態作成
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        public ObservableCollection<CheckBoxItem> CreateCoreLagFeatureitem(Training tm)
        {
            ObservableCollection<CheckBoxItem> lagFeatureItem = new ObservableCollection<CheckBoxItem>();
            // Candidates come from the core's required-column query over the timeline columns;
            // each check box keeps its column wrapper beside the name and starts unchecked.
            foreach (var tempColumnWrap in tm.Core.TLAnalysisResult.GetRequiredColumnInForecastingCandidates(tm.Core.TimelineColumnListWrapper).ToList())
            {
                CheckBoxItem cboi = new CheckBoxItem(false, tempColumnWrap.GetColumnName().GetStr(), tempColumnWrap);
                lagFeatureItem.Add(cboi);
            }
            
            return lagFeatureItem;
        }

        /// <summary>
        /// 慣性系列候補作成
        /// </summary>
        /// <param name="coreLagFeatureList"></param>
        /// <param name="selectedSeriesName"></param>
        /// <returns></returns>
        public ObservableCollection<CheckBoxItem> CreateLagfeatureList(ObservableCollection<CheckBoxItem> coreLagFeatureList, string selectedSeriesName)
        {
            ObservableCollection<CheckBoxItem> lagFeatureItem = new ObservableCollection<CheckBoxItem>();
            // Items are shared, not copied: the entry whose text equals the selected series is
            // left out of the result and also unchecked in the source list, which is changed in
            // place.
            foreach (var lf in coreLagFeatureList)
            {
                if (lf.Text.Equals(selectedSeriesName))
                {
                    lf.IsChecked = false;
                }
                else
                {
                    lagFeatureItem.Add(lf);
                }
            }

            return lagFeatureItem;
        }

        /// <summary>
        /// 予測間隔のコンボボックスに表示する内容を作成
        /// </summary>
        /// <param name="predFromCmb"></param>
        /// <param name="predToCmb"></param>
        /// <param name="unit"></param>
        /// <param name="periodList"></param>
        public void CreatePredPeriodCmb(ObservableCollection<ComboBoxItemContext> predFromCmb, ObservableCollection<ComboBoxItemContext> predToCmb, PredPeriodUnit unit, List<int> periodList)
        {
            // Same labels as CreateDefaultPredPeriodInfo, but the numbers come from periodList
            // instead of 1 to a maximum; an unlisted unit gives an empty unit text.
            predFromCmb.Clear();
            predToCmb.Clear();
            string unitText = string.Empty;
            string afterText = Resources.IDS_TimelineEdit_PredPeriodUnit_After;
            switch (unit)
            {
                case PredPeriodUnit.Year:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Year;
                    break;
                case PredPeriodUnit.Month:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Month;
                    break;
                case PredPeriodUnit.Day:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Day;
                    break;
                case PredPeriodUnit.Hour:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Hour;
                    break;
                case PredPeriodUnit.Minute:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_Minute;
                    break;
                case PredPeriodUnit.Row:
                    unitText = Resources.IDS_TimelineEdit_PredPeriodUnit_RowNum;
                    afterText = Resources.IDS_TimelineEdit_PredPeriodUnit_Row;
                    break;
            }

            foreach (var period in periodList)
            {
                // One shared item per period for both combo boxes, valued by the period number.
                ComboBoxItemContext cbic = new ComboBoxItemContext(string.Format("{0}{1}{2}", period.ToString(), unitText, afterText), period);
                predFromCmb.Add(cbic);
                predToCmb.Add(cbic);
            }
        }

        /// <summary>
        /// 予測期間コンボボックスに表示する要素をソーティング
        /// </summary>
        /// <param name="timeunitInterval"></param>
        /// <param name="maxCount"></param>
        /// <param name="maxForecastableLength"></param>
        /// <returns></returns>
        public List<int> CreateSortPredPeriodList(int timeunitInterval, int maxCount, int maxForecastableLength)
        {
            List<int> orderedList = new List<int>();
            orderedList.Clear();
            // A zero interval or a zero forecastable length gives an empty list.
            if (timeunitInterval == 0 || maxForecastableLength == 0)
            {
                return orderedList;
            }

            // j counts added entries up to maxCount; i is the multiplier applied to the interval.
            int j = 0, i = 1;
            while (j < maxCount)
            {
                // Stops at the first multiple that exceeds the forecastable length.
                var value = i * timeunitInterval;
                if (value > maxForecastableLength)
                    break;
                orderedList.Add(value);
                // Multipliers step by 1 up to 100, then by a power of ten from the floored i/10: i
                // from 100 to 999 steps by 10 (i=990 gives log10 of 99, floored to 1), and from
                // 1000 it steps by 100.
                if (i < 100)
                    i = i + 1;
                else
                    i = i + (int)Math.Pow(10, (int)Math.Log10(i / 10));
                j++;
            }
            // When the list is not empty, its last entry is raised to the forecastable length.
            // Example: interval 2, maxCount 5, length 9 gives 2, 4, 6, 8, then 10 exceeds 9 and
            // stops; the last entry becomes 9, so the list is 2, 4, 6, 9.
            if (orderedList.Any() && orderedList.LastOrDefault() < maxForecastableLength)
                orderedList[orderedList.Count - 1] = maxForecastableLength;

            return orderedList;
        }

        /// <summary>
        /// 盲点予測の日数コンボボックスに表示する要素をソーティング
        /// </summary>
        /// <param name="timeunitInterval"></param>
        /// <param name="maxForecastableLength"></param>
        /// <returns></returns>
        public List<int> CreateAllPredperiodList(int timeunitInterval, int maxForecastableLength)
        {
            List<int> periodList = new List<int>();

            int genInterval = 0;
            // One entry per forecastable step, each a running multiple of the interval: interval 3
            // and length 4 give 3, 6, 9, 12; a length of 0 or less gives an empty list.
            for (int genIndex = 0; genIndex < maxForecastableLength; genIndex++)
            {
                genInterval = genInterval + timeunitInterval;
                periodList.Add(genInterval);
            }

            return periodList;
        }

        /// <summary>
        /// 静的リソースから値を取得
        /// </summary>
        private object GetStaticColorResource(string key)
        {
            // Every color and brush lookup in this class goes through here with the Color resource
            // type; callers cast the result themselves.
            return StaticResourceManager.GetStaticResource(StaticResourceType.Color, key);
        }

        #endregion
    }
}
