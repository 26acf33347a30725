/*
 * Turns the time-series regression evaluation stored on a Training into data for the accuracy
 * detail screen: metric tables, chart plot lists, combo-box items and a log string.
 * CreateTimelineRes3DList reads the metric matrix into a [series][metric][timing] list, along with
 * name lists that share the same positions. CreateTimelineResultColection and CreateMetricLogStr
 * then index that list with those positions. CreateGraphPlotsList walks each series and forecast
 * timing, and CreatePlotsList turns each wrapper list into dated points. Long prediction lists are
 * thinned toward basePlotsCount points through GetUseDateSelectionList, and the results go into
 * lists the caller owns. The remaining helpers build LiveCharts line, column and section objects
 * from DateModel lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts;
using LiveCharts.Wpf;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models
{
    /// <summary>
    /// モデル制度詳細画面モデルクラス
    /// </summary>
    public class ModelAccuracyDetailTimelineModel
    {
        #region const
        /// <summary>
        /// Target number of points kept per prediction chart. Lists longer than this are thinned by
        /// GetUseDateSelectionList to roughly this many points, plus the dates that must always be
        /// kept.
        /// </summary>
        private const int basePlotsCount = 400;
        #endregion
        #region method
        #region Utility
        /// <summary>
        /// map list型に変換
        /// </summary>
        /// <param name="scsmWrap"></param>
        /// <returns></returns>
        public List<string> GetStrListFromMap(SIntCoreStringMapWrapper scsmWrap)
        {
            // Values come out in the order of the wrapper's key list, and each key is cast to int
            // before lookup. GetKeyList is called again on every pass of the loop.
            var retVal = new List<string>();

            var orgkeyList = new List<int>();
            for (var i = 0; i < scsmWrap.GetSize(); i++)
            {
                orgkeyList.Add((int)scsmWrap.GetKeyList().GetAt(i));
            }
            foreach (var key in orgkeyList)
            {
                retVal.Add(scsmWrap.GetValue(key).GetStr());
            }
            return retVal;
        }

        /// <summary>
        /// 時系列チューニング結果のラッパを取得
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        public ModelEvaluationResultTimeRegressionWrapper GetModelEvaluationTimeResult(Training tm)
        {
            // Returns null when either the training or its Core is missing, so callers treat null
            // as "no time-series evaluation" and stop early.
            ModelEvaluationResultTimeRegressionWrapper retVal = null;
            if (tm != null && tm.Core != null)
            {
                retVal = tm.Core.ModelEvaluationResultTimeRegression;
            }
            return retVal;
        }

        /// <summary>
        /// LineSeries生成
        /// </summary>
        /// <param name="dateValueList"></param>
        /// <param name="color"></param>
        /// <param name="isSolidLine"></param>
        /// <returns></returns>
        public LineSeries CreateLineSeries(List<DateModel> dateValueList, Brush color, bool isSolidLine = true)
        {
            // PointGeometrySize 0 hides the point markers and LineSmoothness 0 draws straight
            // segments. The transparent Fill means only the line itself is drawn.
            var series = new LineSeries
            {
                Values = new ChartValues<DateModel>(),
                Stroke = color,
                Fill = Brushes.Transparent,
                PointForeground = color,
                PointGeometrySize = 0,
                LineSmoothness = 0
            };
            // 実線以外の場合
            if (!isSolidLine)
            {
                // WPF scales StrokeDashArray by stroke thickness, so 2,2 gives dashes and gaps
                // each twice the line thickness.
                series.StrokeDashArray = new System.Windows.Media.DoubleCollection { 2, 2 };
            }
            // 1要素のみの場合、ポイントを付与する
            if (dateValueList.Count == 1)
            {
                // A single point forms no line segment, so a 10-unit marker is shown instead. With
                // two or more points the marker stays hidden.
                series.PointGeometrySize = 10;
            }
            foreach (var item in dateValueList)
            {
                series.Values.Add(item);
            }
            return series;
        }

        /// <summary>
        /// ColumnSeries生成
        /// </summary>
        /// <param name="dateValueList"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public ColumnSeries CreateClumnSeries(List<DateModel> dateValueList, Brush color)
        {
            // Only the values are kept and the DateModel dates are dropped, so columns are placed
            // by their position in the list.
            var series = new ColumnSeries
            {
                Values = new ChartValues<double>(),
                Fill = color
            };
            foreach (var item in dateValueList)
            {
                series.Values.Add(item.Value);
            }
            return series;
        }

        /// <summary>
        /// TimelineResultValueInfoクラス(お試し)
        /// </summary>
        /// <param name="Index"></param>
        public void GetSeriesInfo(int Index)
        {
            var infoList = new List<TimelineResultValueInfo>();
        }

        /// <summary>
        /// 時系列チューニング結果画面 3次元リスト作成
        /// </summary>
        /// <param name="tm"></param>
        /// <param name="seriesNameList"></param>
        /// <param name="orgSeriesList"></param>
        /// <param name="timingNameList"></param>
        /// <param name="orgTimingList"></param>
        /// <param name="metrixNameList"></param>
        /// <param name="isAnySeries"></param>
        /// <returns></returns>
        public List<List<List<double>>> CreateTimelineRes3DList(Training tm, out List<string> seriesNameList, out List<string> orgSeriesList, out List<string> timingNameList, out List<long> orgTimingList, out List<string> metrixNameList, out bool isAnySeries)
        {
            // isAnySeries stays true unless the result has no forecast series. Every out list is
            // assigned before the early return, so a missing result hands back empty lists and an
            // empty 3D list.
            isAnySeries = true;
            var retVal = new List<List<List<double>>>();
            seriesNameList = new List<string>();
            orgSeriesList = new List<string>();
            timingNameList = new List<string>();
            orgTimingList = new List<long>();
            metrixNameList = new List<string>();
            var modelEvaluationResult = GetModelEvaluationTimeResult(tm);
            if (modelEvaluationResult == null)
            {
                return retVal;
            }
            var interval = modelEvaluationResult.GetTimeUnitInterval();
            // The matrix is read with GetAt(series, timing, metric), while the returned list is
            // nested [series][metric][timing], so the loops below swap the last two axes.
            var metrixMatrixList = modelEvaluationResult.GetMetricMatrixList();

            var forecastSeriesItemList = modelEvaluationResult.GetForecastSeriesItemList();
            orgSeriesList = forecastSeriesItemList.ToStringList();
            // With no series, orgSeriesList gets one empty placeholder so that index 0 still
            // exists for callers.
            if (!orgSeriesList.Any())
            {
                orgSeriesList.Add(string.Empty);
            }
            // Display names wrap each series name in a resource format string. This list is
            // rebuilt from the series wrapper, so it is empty when there are no series; its
            // placeholder is added further down.
            seriesNameList = forecastSeriesItemList.ToStringList().Select(sn => string.Format(Resources.IDS_EvaluationResult_Timeline_PredSeriesResultName, sn)).ToList();
            var forecastTimingsList = modelEvaluationResult.GetForecastTimingsList();
            var tmpForecastTimingsList = forecastTimingsList.ToList();
            // Timing steps are scaled by the time-unit interval. For example, timing 3 with
            // interval 7 gives 21 in orgTimingList and a display name built from "21" and the
            // period unit text.
            orgTimingList = tmpForecastTimingsList.Select(timing => timing * interval).ToList();
            timingNameList = tmpForecastTimingsList.Select(timing => string.Format(Resources.IDS_EvaluationResult_Timeline_TimingName, (interval * timing).ToString(), tm.TimelinePeriodUnit.GetUnitStr())).ToList();
            var metricsNameList = modelEvaluationResult.GetMetricsNameList();
            metrixNameList = metricsNameList.ConvertWrapperList();
            // When there are no series, one empty name is used so the loop below still builds one
            // [metric][timing] block. isAnySeries tells the caller that this block stands for no
            // named series.
            if (!seriesNameList.Any())
            {
                seriesNameList.Add(string.Empty);
                isAnySeries = false;
            }
            for (var seriesIdx = 0; seriesIdx < seriesNameList.Count; seriesIdx++)
            {
                var metriclist = new List<List<double>>();
                for (var metricIdx = 0; metricIdx < metricsNameList.GetSize(); metricIdx++)
                {
                    var evaList = new List<double>();
                    // One value is read per forecast timing. A read that throws is left out, so
                    // that metric's list becomes shorter than the timing count and later values
                    // sit one index earlier.
                    for (var timingIdx = 0; timingIdx < forecastTimingsList.GetSize(); timingIdx++)
                    {
                        try
                        {
                            evaList.Add(metrixMatrixList.GetAt(seriesIdx, timingIdx, metricIdx));
                        }
                        catch
                        {
                            // nop
                        }
                    }
                    metriclist.Add(evaList);
                }
                retVal.Add(metriclist);
            }

            return retVal;
        }

        /// <summary>
        /// 時系列チューニング結果画面 グラフ作成用のListを作成
        /// </summary>
        /// <param name="predPlotsList"></param>
        /// <param name="tm"></param>
        /// <param name="seriesNameList"></param>
        /// <param name="timingList"></param>
        /// <param name="allPredActualPlotsList"></param>
        public void CreateGraphPlotsList(List<Dictionary<string, PlotsPerTimings>> predPlotsList, Training tm, List<string> seriesNameList, 
            List<string> timingList, List<BackTestData> allPredActualPlotsList)
        {
            // Any exception during the whole build is logged and swallowed, so the caller's lists
            // keep whatever series were added before the failure.
            try
            {
                var modelEvaluationResult = GetModelEvaluationTimeResult(tm);
                if (modelEvaluationResult == null)
                {
                    return;
                }

                // Only predPlotsList is cleared here. allPredActualPlotsList is only appended to,
                // so it grows on each call unless the caller empties it.
                predPlotsList.Clear();
                // Every plot list counts its x positions from this date, which is the evaluation's
                // time at x = 0. The interval read next is also stored on the training object.
                var firstPlotsDate = ConvertStrToDate(modelEvaluationResult.GetTimeAtXisZero().GetStr(), tm.TimelinePeriodUnit);
                var interval = modelEvaluationResult.GetTimeUnitInterval();
                tm.TimelineInterval = interval;
                var isPredInterval = tm.IsPredictionInterval;
                foreach (var seriesName in seriesNameList)
                {
                    var onSeriesPlotsDic = new Dictionary<string, PlotsPerTimings>();
                    // IndexOf returns the first match, so with duplicate series names the later
                    // name reuses the earlier index. The same applies to timingIdx below.
                    var seriesIdx = seriesNameList.IndexOf(seriesName);
                    PlotsListsWrapper backTestResultPlotDataMap; // 変数宣言

                    // シリーズごとにグラフデータ作成
                    foreach (var timing in timingList)
                    {
                        var timingIdx = timingList.IndexOf(timing);
                        var onSeriesTimingPlots = new PlotsPerTimings();

                        // Prediction, error and bound maps are indexed [series][timing], so each
                        // series and timing pair gets its own list.
                        var predPlots = CreatePlotsList(modelEvaluationResult.GetPredictionPlotDataMap(), seriesIdx, timingIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);
                        var upperPredPlots = new List<DateModel>();
                        var lowerPredPlots = new List<DateModel>();
                        // モデルの結果ではfirstPlotsDate1列目を挿入した状態
                        //バックテストの結果1列目にはfirstPlotsDate含めない
                        var actualPlots = CreatePlotsList(modelEvaluationResult.GetTargetPlotsData(), 0, seriesIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);
                        // Actual values come from the target data with outer index 0 and inner
                        // index seriesIdx, so every timing of a series gets the same actual
                        // series. Errors follow the [series][timing] layout, like the predictions.
                        var errorPlots = CreatePlotsList(modelEvaluationResult.GetErrorPlotDataMap(), seriesIdx, timingIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);
                        // Bound lists are built only when prediction intervals are on. Otherwise
                        // they stay empty, and the filtering below keeps them empty.
                        if (isPredInterval)
                        {
                            upperPredPlots = CreatePlotsList(modelEvaluationResult.GetPredictionUpperBoundPlotDataMap(), seriesIdx, timingIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);
                            lowerPredPlots = CreatePlotsList(modelEvaluationResult.GetPredictionLowerBoundPlotDataMap(), seriesIdx, timingIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);
                        }

                        // startDate is the date of the first prediction that is not NaN, and
                        // endDate is the date of the last prediction. Both go into the must-keep
                        // list, so thinning never drops the ends of the predicted range.
                        var startDate = predPlots.FirstOrDefault(plo => !double.IsNaN(plo.Value)).DateTime;
                        var endDate = predPlots.LastOrDefault().DateTime;

                        //予測結果の最初の日付、最後の日付を持っておく
                        //取得したデータをバランスよく間引く
                        //基本400個の点がとれて、最初の日付、最後の日付は取るようする
                        //400個に近づくように、間引く
                        var mustUseDateList = new List<DateTime>()
                        {
                            startDate,
                            endDate,
                        };
                        // Example: 1000 prediction points give a step of ceil(1000 / 400) = 3, so
                        // indices 0, 3, … 999 (334 dates) plus startDate and endDate are kept.
                        // With 400 or fewer points the result is empty and no thinning happens.
                        var mustUseActualDateList = GetUseDateSelectionList(predPlots, mustUseDateList, basePlotsCount);

                        // All five lists are filtered by the dates kept from the prediction list.
                        // Actual and error points on dates that the prediction list lacks are
                        // therefore dropped as well.
                        if (mustUseActualDateList.Any())
                        {
                            //グラフサーチ
                            predPlots = predPlots.Where(plots => mustUseActualDateList.Contains(plots.DateTime)).ToList();
                            upperPredPlots = upperPredPlots.Where(plots => mustUseActualDateList.Contains(plots.DateTime)).ToList();
                            lowerPredPlots = lowerPredPlots.Where(plots => mustUseActualDateList.Contains(plots.DateTime)).ToList();
                            actualPlots = actualPlots.Where(plots => mustUseActualDateList.Contains(plots.DateTime)).ToList();
                            errorPlots = errorPlots.Where(plots => mustUseActualDateList.Contains(plots.DateTime)).ToList();
                        }
                        // 時点ごとにそれぞれのプロットデータを保持するように変更
                        onSeriesTimingPlots.PredictPlots = predPlots;
                        onSeriesTimingPlots.UpperBoundPredPlots = upperPredPlots;
                        onSeriesTimingPlots.LowerBoundPredPlots = lowerPredPlots;
                        onSeriesTimingPlots.ActualPlots = actualPlots;
                        onSeriesTimingPlots.ErrorPlots = errorPlots;

                        // Timing display names are the dictionary keys. A repeated name would make
                        // Add throw, which the outer catch logs, ending the build.
                        onSeriesPlotsDic.Add(timing, onSeriesTimingPlots);
                    } // foreach (Forecast timing) - End

                    // predPlotsList gets one dictionary per series, in seriesNameList order, so
                    // its index matches seriesIdx.
                    predPlotsList.Add(onSeriesPlotsDic);

                    // ***** バックテストパネル用データ作成 *****
                    backTestResultPlotDataMap = modelEvaluationResult.GetBackTestResultPlotDataMap();
                    // 存在しない場合は次のseriesへ(if is missing, go to next series)
                    if (0 >= backTestResultPlotDataMap.GetListSizeOf(seriesIdx)) continue;

                    // Series without back-test data are skipped by the continue above.
                    // allPredActualPlotsList can therefore hold fewer entries than predPlotsList,
                    // and its positions need not match series indices.
                    var onSeriesActualPlots = new List<DateModel>();
                    var onSeriesBackTestPlots = new List<List<DateModel>>();  // List is timings
                    var onSeriesUpperBoundBackTestPlots = new List<List<DateModel>>();
                    var onSeriesLowerBoundBackTestPlots = new List<List<DateModel>>();

                    // 時点ごとのデータ作成(creating data at each step)
                    var backTestResult = backTestResultPlotDataMap.ToListList();
                    
                    // The number of back-test lists for this series sets how many timing
                    // iterations run below. The bound maps are read with the same series and
                    // timing indices.
                    var backTestResultLength = backTestResult[seriesIdx].Count;
                    SodaCoreWrapper.PlotsListsWrapper boundPlotListUpperMap = null;
                    SodaCoreWrapper.PlotsListsWrapper boundPlotListLowwerMap = null;
                    // The bound maps are fetched only when prediction intervals are on. Otherwise
                    // they stay null, and the loop never reads them.
                    if (isPredInterval)
                    {
                        boundPlotListUpperMap = modelEvaluationResult.GetBackTestResultUpperBoundMap();
                        boundPlotListLowwerMap = modelEvaluationResult.GetBackTestResultLowerBoundMap();
                    }
                    for (var timingIdx = 0; timingIdx < backTestResultLength; timingIdx++)
                    {
                        var backTestPlots = CreatePlotsList(backTestResultPlotDataMap, seriesIdx, timingIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);
                        // Empty lists are not added, so the back-test, upper and lower lists can
                        // differ in length, and their positions need not line up with timingIdx.
                        if (backTestPlots.Any())
                        {
                            onSeriesBackTestPlots.Add(backTestPlots);
                        }
                        if (isPredInterval)
                        {
                            var upperBoundPlots = CreatePlotsList(boundPlotListUpperMap,seriesIdx,timingIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);
                            if (upperBoundPlots.Any())
                            {
                                onSeriesUpperBoundBackTestPlots.Add(upperBoundPlots);
                            }

                            var lowerBoundPlots = CreatePlotsList(boundPlotListLowwerMap, seriesIdx, timingIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);
                            if (lowerBoundPlots.Any())
                            {
                                onSeriesLowerBoundBackTestPlots.Add(lowerBoundPlots);
                            }
                        }
                    } // backtest iteratio plots - End

                    // actual plots
                    onSeriesActualPlots = CreatePlotsList(modelEvaluationResult.GetTargetPlotsData(), 0, seriesIdx, firstPlotsDate, interval, tm.TimelinePeriodUnit);

                    

                    // The actual plots for this panel come from the same target data as above but
                    // are not thinned, so the back-test panel gets the full actual series.
                    var onSeriesAllPredActualPlots = new BackTestData
                    {
                        ActualPlots = onSeriesActualPlots,
                        BackTestPlots = onSeriesBackTestPlots,
                        UpperBoundBackTestPlots = onSeriesUpperBoundBackTestPlots,
                        LowerBoundBackTestPlots = onSeriesLowerBoundBackTestPlots,
                    };

                    allPredActualPlotsList.Add(onSeriesAllPredActualPlots);
                } // バックテスト用。seriesごとのforeachループまで(undtil end of backtest 'for each series' loop)
            }
            catch (Exception ex)
            {
                var message = ex.Message ?? string.Empty;
                Logger.Error($"[Error] {nameof(ModelAccuracyDetailTimelineModel)} - {nameof(CreateGraphPlotsList)} ErrorMessage = '{message}'");
            }
        }

        /// <summary>
        /// Builds the full, unthinned actual series for each forecast series, keyed by series name,
        /// plus the min and max across all of them. It reads training.Core and the evaluation
        /// result directly, without the null handling of GetModelEvaluationTimeResult.
        /// </summary>
        public void CreateGraphPlotsList(Training training, out Dictionary<string, List<DateModel>> plots, out double maxValue, out double minValue)
        {
            var modelEvaluationResult = training.Core.ModelEvaluationResultTimeRegression;
            var interval = modelEvaluationResult.GetTimeUnitInterval();
            var firstPlotsDate = ConvertStrToDate(modelEvaluationResult.GetTimeAtXisZero().GetStr(), training.TimelinePeriodUnit);
            var forecastSeriesItemList = modelEvaluationResult.GetForecastSeriesItemList().ToStringList();
            // With no series, one empty-named entry is used so that target list 0 is still read.
            if (forecastSeriesItemList.Count == 0)
            {
                forecastSeriesItemList.Add(string.Empty);
            }

            var dict = new Dictionary<string, List<DateModel>>();

            // Both min and max start at 0, so the returned range always includes 0. For example,
            // values 5 and 8 give min 0 and max 8.
            minValue = 0;
            maxValue = 0;
            for (int i = 0; i < forecastSeriesItemList.Count; ++i)
            {
                double lmin;
                double lmax;
                var list = CreatePlotsList(modelEvaluationResult.GetTargetPlotsData(), 0
                    , i, firstPlotsDate, interval, training.TimelinePeriodUnit, out lmin, out lmax);
                // A duplicate series name would make Dictionary.Add throw, and nothing in this
                // method catches it.
                dict.Add(forecastSeriesItemList[i], list);
                minValue = Math.Min(minValue, lmin);
                maxValue = Math.Max(maxValue, lmax);
            }
            plots = dict;
        }

        /// <summary>
        /// 入力から大量のデータ目のプロットが多くなっている場合に必要なプロットを抜き出して取得する
        /// </summary>
        /// <param name="targetList">1プロット以上のターゲットになるリスト</param>
        /// <param name="mustUseDateList">必ず利用するリスト</param>
        /// <param name="basePlotCount">基本のプロット数</param>
        /// <returns>抜き出したプロット</returns>
        public List<DateTime> GetUseDateSelectionList(List<DateModel> targetList, List<DateTime> mustUseDateList, int basePlotCount)
        {
            var retVal = new List<DateTime>();

            // A step of 1 would keep every point, but the loop only runs when the list is longer
            // than basePlotCount. Otherwise the empty list returned means "use every point".
            var plotCountUnit = 1d;

            //多いときは抜き出す
            if (basePlotCount < targetList.Count)
            {
                //400個の点がとれる数を入力から計算する
                plotCountUnit = Math.Ceiling(targetList.Count / (double)basePlotsCount);

                // The step is ceil(count / basePlotsCount). With 401 points the step is 2, keeping
                // indices 0, 2, … 400 (201 dates) plus any must-keep dates.
                var index = 0;
                foreach (var dataModel in targetList)
                {
                    try
                    {
                        // The integer index is compared with the whole-number step as doubles, so
                        // the test holds exactly on multiples of the step. A null mustUseDateList
                        // adds no extra dates, and points are matched to must-keep dates by date
                        // alone.
                        if (index % plotCountUnit == 0 || (mustUseDateList?.Contains(dataModel.DateTime) ?? false))
                        {
                            retVal.Add(dataModel.DateTime);
                        }
                        index++;
                    }
                    catch
                    {
                        // Any exception stops the scan and returns the dates gathered so far.
                        break;
                    }
                }
            }
            return retVal;
        }

        private DateTime ConvertStrToDate(string dateStr, PredPeriodUnit unit)
        {
            // Row keeps this full default pattern, and units not listed below fall back to a day
            // pattern.
            var formatStr = "yyyyMMddHHmmss";
            switch (unit)
            {
                case PredPeriodUnit.Year:
                    formatStr = "yyyy";
                    break;
                // Months may come without a leading zero: "202403" (6 characters) uses yyyyMM,
                // while "20243" uses yyyyM.
                case PredPeriodUnit.Month:
                    //1桁の数値にも対応する
                    formatStr = dateStr.Length == 6 ? "yyyyMM" : "yyyyM";
                    break;
                case PredPeriodUnit.Day:
                    formatStr = "yyyyMMdd";
                    break;
                case PredPeriodUnit.Hour:
                    formatStr = "yyyyMMddHH";
                    break;
                case PredPeriodUnit.Minute:
                    formatStr = "yyyyMMddHHmm";
                    break;
                case PredPeriodUnit.Row:
                    break;
                default:
                    formatStr = "yyyyMMdd";
                    break;
            }
            // The parse result is not checked. On failure retVal is DateTime.MinValue, which then
            // becomes the start date of every plot. The null provider means the current culture is
            // used.
            DateTime.TryParseExact(dateStr, formatStr, null, DateTimeStyles.None, out DateTime retVal);
            return retVal;
        }

        private Dictionary<int, string> ConvertDictionaryFromSIntCoreStringWrap(
            SIntCoreStringMapWrapper sIntCoreStringMapWrapper)
        {
            // Builds a key-to-text dictionary in key-list order. A repeated key would make Add
            // throw, since nothing here catches it.
            var retVal = new Dictionary<int, string>();
            var keyListD = sIntCoreStringMapWrapper.GetKeyList();
            var keyList = new List<int>();
            for (var i = 0; i < keyListD.GetSize(); i++)
            {
                keyList.Add((int)keyListD.GetAt(i));
            }
            foreach (var key in keyList)
            {
                retVal.Add(key, sIntCoreStringMapWrapper.GetValue(key).GetStr());
            }
            return retVal;
        }

        /// <summary>
        /// Turns list [idx1][idx2] of a plot wrapper into dated points. Each stored x value counts
        /// steps from x = 0, and the date advances by (x − previous x) × interval units. For
        /// example, x values 1, 2, 4 with interval 2 give firstPlotsDate + 2, + 4 and + 8 units.
        /// </summary>
        private List<DateModel> CreatePlotsList(
            PlotsListsWrapper plotsListsWrapper,
            int idx1,
            int idx2,
            DateTime firstPlotsDate,
            int interval,
            PredPeriodUnit unit)
        {
            var retVal = new List<DateModel>();
            // The whole wrapper is converted before indexing. An out-of-range idx1 or idx2 throws
            // inside the try below, which logs and returns an empty list.
            var targetDateListsDList = plotsListsWrapper.ToListList();
            var targetPlotDate = firstPlotsDate;
            try
            {
                var targetDateList = targetDateListsDList[idx1][idx2];
                // before starts at 0, so the first point is placed epoch × interval units after
                // firstPlotsDate.
                double before = 0;
                for (ulong i = 0; i < targetDateList.GetSize(); i++)
                {
                    try
                    {
                        // A point that throws is dropped. Because before is not advanced for it,
                        // its gap is carried into the next point's step.
                        double epoch = 0;
                        double value = 0;
                        targetDateList.GetAt(i, out epoch, out value);
                        // The x difference is truncated to int before scaling, so a gap of 1.5
                        // steps counts as 1.
                        targetPlotDate = ValueUtility.GetAddTimeUnitDate(unit, (int)(epoch - before) * interval, targetPlotDate);
                        var tmp = new DateModel
                        {
                            DateTime = targetPlotDate,
                            Value = value
                        };
                        before = epoch;
                        retVal.Add(tmp);
                    }
                    catch
                    {
                        //nop
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message ?? string.Empty;
                Logger.Error($"[Error] {nameof(ModelAccuracyDetailTimelineModel)} - plotsGet ErrorMessage = '{message}'");
            }
            return retVal;
        }

        /// <summary>
        /// Uses the same date walk as the private overload and also tracks the min and max of the
        /// values read. Both start at 0, so the range always includes 0, and both stay 0 when the
        /// list is empty or cannot be read.
        /// </summary>
        public List<DateModel> CreatePlotsList(
            PlotsListsWrapper plotsListsWrapper,
            int idx1,
            int idx2,
            DateTime firstPlotsDate,
            int interval,
            PredPeriodUnit unit, out double minValue, out double maxValue)
        {
            var retVal = new List<DateModel>();
            var targetDateListsDList = plotsListsWrapper.ToListList();
            var targetPlotDate = firstPlotsDate;
            minValue = 0;
            maxValue = 0;
            try
            {
                var targetDateList = targetDateListsDList[idx1][idx2];
                double before = 0;
                for (ulong i = 0; i < targetDateList.GetSize(); i++)
                {
                    try
                    {
                        double epoch = 0;
                        double value = 0;
                        targetDateList.GetAt(i, out epoch, out value);
                        targetPlotDate = ValueUtility.GetAddTimeUnitDate(unit, (int)(epoch - before) * interval, targetPlotDate);
                        var tmp = new DateModel
                        {
                            DateTime = targetPlotDate,
                            Value = value
                        };
                        before = epoch;
                        retVal.Add(tmp);
                        minValue = Math.Min(minValue, value);
                        maxValue = Math.Max(maxValue, value);
                    }
                    catch
                    {
                        //nop
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message ?? string.Empty;
                Logger.Error($"[Error] {nameof(ModelAccuracyDetailTimelineModel)} - plotsGet ErrorMessage = '{message}'");
            }
            return retVal;
        }

        #endregion
        // ～～～～～～～～～～モデル精度詳細 時系列チューニング結果ここから～～～～～～～～～～
        #region 時系列チューニング結果

        /// <summary>
        /// 時系列チューニング結果グリッド作成
        /// </summary>
        /// <param name="metricMatrixList"></param>
        /// <param name="seriesIdx"></param>
        /// <param name="timingList"></param>
        /// <returns></returns>
        public ObservableCollection<TimelineResultValueInfo> CreateTimelineResultColection(List<List<List<double>>> metricMatrixList, int seriesIdx, List<string> timingList)
        {
            var retVal = new ObservableCollection<TimelineResultValueInfo>();

            // An empty matrix gives an empty grid, even when timings exist.
            if (metricMatrixList.Any())
            {
                foreach (var timing in timingList)
                {
                    var onRowVal = new TimelineResultValueInfo();
                    // The first column shows the timing name followed by a resource suffix.
                    var temp_timing = timing + Resources.IDS_EvaluationResult_Timeline_UnitNmeSuffix;
                    var timingIdx = timingList.IndexOf(timing);
                    try
                    {
                        //NaN等を考慮して、ListからIndex計算した値を入力する
                        onRowVal.ItemIndex = timingIdx;
                        onRowVal.BeforeDayValue = temp_timing;
                        // Metric positions 0 to 5 are fixed to these columns, so the metric order
                        // in the matrix must match them. A missing entry becomes NaN instead of
                        // throwing.
                        onRowVal.ErrorMedium = Get3DMetricListValue(metricMatrixList, seriesIdx, 0, timingIdx);
                        onRowVal.ErrorRateMedium = Get3DMetricListValue(metricMatrixList, seriesIdx, 1, timingIdx);
                        onRowVal.MAE = Get3DMetricListValue(metricMatrixList, seriesIdx, 2, timingIdx);
                        onRowVal.RMSE = Get3DMetricListValue(metricMatrixList, seriesIdx, 3, timingIdx);
                        onRowVal.RSquared = Get3DMetricListValue(metricMatrixList, seriesIdx, 4, timingIdx);
                        onRowVal.Coverage = Get3DMetricListValue(metricMatrixList, seriesIdx, 5, timingIdx);
                        // Odd row indices (1, 3, …) get the bold background, so shading alternates
                        // starting from the second row.
                        onRowVal.IsBoldBackGroundColor = timingList.IndexOf(timing) % 2 != 0; //偶数の場合
                    }
                    catch (Exception ex)
                    {
                        var message = ex.Message ?? string.Empty;
                        Logger.Error($"[Error] {nameof(ModelAccuracyDetailTimelineModel)} - CreateTimelineResult ErrorMessage = '{message}'");
                    }
                    finally
                    {
                        // The row is added in finally, so it still appears, partly filled, when a
                        // step above throws.
                        retVal.Add(onRowVal);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// 3次元listから指定したデータを取得する
        /// </summary>
        /// <param name="targetList"></param>
        /// <param name="seriesIdx"></param>
        /// <param name="metricMatrixIdx"></param>
        /// <param name="timingIdx"></param>
        /// <returns></returns>
        private double Get3DMetricListValue(List<List<List<double>>> targetList, int seriesIdx, int metricMatrixIdx, int timingIdx)
        {
            // An out-of-range index at any of the three levels yields NaN. This also covers lists
            // shortened by failed reads.
            var retVal = double.NaN;
            try
            {
                retVal = targetList[seriesIdx][metricMatrixIdx][timingIdx];
            }
            catch
            {
                retVal = double.NaN;
            }
            return retVal;
        }
        #endregion
        // ～～～～～～～～～～モデル精度詳細 時系列チューニング結果ここまで～～～～～～～～～～
        /// <summary>
        /// ログ出力用の文字列取得
        /// </summary>
        /// <returns></returns>
        public string CreateMetricLogStr(List<List<List<double>>> metricsList, List<string> seriesNameList, List<long> timingList, List<string> metrixNameList)
        {
            // Layout: within a series, timings are joined by ':', and each is written as its value
            // followed by '_' and every metric with six decimals; series are joined by '='. For
            // example, two series, timings 7 and 14 and one metric give
            // "7_0.100000:14_0.200000=7_0.300000:14_0.400000".
            string retVal = string.Empty;

            foreach (string onSeries in seriesNameList)
            {
                // Indices come from IndexOf, so repeated series names or timing values reuse the
                // first index and print that entry's metrics again.
                var seriesIdx = seriesNameList.IndexOf(onSeries);
                foreach (long onTiming in timingList)
                {
                    var timingIdx = timingList.IndexOf(onTiming);
                    retVal += onTiming.ToString();
                    foreach (string onMetrix in metrixNameList)
                    {
                        var metrixIdx = metrixNameList.IndexOf(onMetrix);
                        retVal = retVal + "_" + ValueUtility.ToString(Get3DMetricListValue(metricsList, seriesIdx, metrixIdx, timingIdx), "{0:0.000000}");
                    }
                    // A separator goes only between entries. Whether it is the last timing or
                    // series is judged by IndexOf position rather than loop count.
                    if(timingIdx < (timingList.Count - 1))
                    {
                        retVal += ":";
                    }
                }
                if(seriesIdx < (seriesNameList.Count - 1))
                {
                    retVal += "=";
                }
            }

            return retVal;
        }

        /// <summary>
        /// 時系列チューニング結果画面　予測対象シリーズ用コンボボックスコレクション作成
        /// </summary>
        /// <param name="predSeriesNameList"></param>
        /// <returns></returns>
        public ObservableCollection<ComboBoxItemContext> CreatePredSeriesCmb(List<string> predSeriesNameList)
        {
            var retVal = new ObservableCollection<ComboBoxItemContext>();
            foreach (var predSeriesName in predSeriesNameList)
            {
                // The item value is the name's position in the list, which matches the series
                // index used for the matrix and plot lists when names are unique.
                var item = new ComboBoxItemContext(predSeriesName, predSeriesNameList.IndexOf(predSeriesName), false);
                retVal.Add(item);
            }
            return retVal;
        }

        /// <summary>
        /// 時系列チューニング　起点日付用コンボボックスコレクション作成
        /// </summary>
        /// <param name="baseDateList"></param>
        /// <param name="tm"></param>
        /// <returns></returns>
        public ObservableCollection<ComboBoxItemContext> CreateBaseDateCmb(List<DateTime> baseDateList, Training tm)
        {
            var retVal = new ObservableCollection<ComboBoxItemContext>();
            foreach (var date in baseDateList)
            {
                // Dates are shown in the format for the training's period unit, and the value is
                // the date's list position.
                var item = new ComboBoxItemContext(date.ConvertUnitTypeFormat(tm.TimelinePeriodUnit), baseDateList.IndexOf(date), false);
                retVal.Add(item);
            }
            return retVal;
        }

        #region コード定義参照
        /// <summary>
        /// Staticリソースを取得
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private Object GetStaticColorResource(string key)
        {
            // Looks up a color entry by key through the shared static resource manager.
            return StaticResourceManager.GetStaticResource(StaticResourceType.Color, key);
        }
        #endregion

        /// <summary>
        /// 範囲の境界線と範囲の影の領域を作成する
        /// </summary>
        /// <param name="lineSections"></param>
        /// <param name="series"></param>
        /// <param name="rangeStartVal"></param>
        /// <param name="rangeEndVal"></param>
        /// <param name="maxYValue"></param>
        /// <param name="minYValue"></param>
        /// <param name="color"></param>
        /// <param name="fillColor"></param>
        /// <param name="isDispPeriodStart"></param>
        public void CreateRangeSections(SectionsCollection lineSections, SeriesCollection series, DateTime rangeStartVal, DateTime rangeEndVal, double maxYValue, double minYValue, Brush color, Brush fillColor, bool isDispPeriodStart)
        {
            // Each boundary is a pair of sections placed at the date's numeric x value. One pair
            // is built for the start of the range and one for the end.
            var rangeStartSection = GraphUtility.CreateSectionPair(color, rangeStartVal.ConvertTimeValue(), false);
            lineSections.Add(rangeStartSection.Item1);
            lineSections.Add(rangeStartSection.Item2);

            var rangeEndSection = GraphUtility.CreateSectionPair(color, rangeEndVal.ConvertTimeValue(), false);
            lineSections.Add(rangeEndSection.Item1);
            lineSections.Add(rangeEndSection.Item2);

            //領域のための線（最大）
            var maxSeries = new LineSeries()
            {
                Title = string.Empty,
                Values = new ChartValues<DateModel>(),
                Stroke = Brushes.Transparent,
                Fill = fillColor,
                PointGeometrySize = 0,
            };
            // The max series is two points at maxYValue spanning the range. Its stroke is
            // transparent, so only its fill shows, shading the range.
            var maxRange = new DateModel
            {
                DateTime = rangeStartVal,
                Value = maxYValue
            };
            maxSeries.Values.Add(maxRange);
            maxRange = new DateModel
            {
                DateTime = rangeEndVal,
                Value = maxYValue
            };
            maxSeries.Values.Add(maxRange);

            //領域のための線（最小）
            var minSeries = new LineSeries()
            {
                Title = string.Empty,
                Values = new ChartValues<DateModel>(),
                Stroke = Brushes.Transparent,
                Fill = fillColor,
                PointGeometrySize = 0,
            };
            // The min series mirrors the max series at minYValue. Both are added to the chart's
            // series collection, not to the sections.
            var minRange = new DateModel
            {
                DateTime = rangeStartVal,
                Value = minYValue
            };
            minSeries.Values.Add(minRange);
            minRange = new DateModel
            {
                DateTime = rangeEndVal,
                Value = minYValue
            };
            minSeries.Values.Add(minRange);

            series.Add(maxSeries);
            series.Add(minSeries);
        }


        #endregion
    }
}
