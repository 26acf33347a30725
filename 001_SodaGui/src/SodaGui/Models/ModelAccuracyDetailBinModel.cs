/*
 * Turns a trained model's evaluation result into WPF chart series, axis label arrays and a
 * confusion-matrix table for display. Every method that takes a Training first gets the result
 * through GetModelEvaluationResult, which yields null when the training or its core is missing.
 * Most methods then return an empty collection or zero rather than building anything. Data is read
 * index by index from wrapper lists into LiveCharts ChartValues, or into a DataTable of
 * DataGridCellItem cells. Colours and font sizes come from static resources through two private
 * helpers, and no state other than a constant is kept between calls, so the methods can be called
 * in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SodaGui.Models
{
    /// <summary>
    /// Stateless view model: every public method rebuilds its output from the evaluation result
    /// held by the Training passed in, so repeated calls return fresh series or tables, and the
    /// charts are not updated in place.
    /// </summary>
    public class ModelAccuracyDetailBinModel : ModelAccuracyModelBase
    {
        /// <summary>
        /// Upper bound on the number of ROC points sent to the chart; GetROCGraphs thins larger
        /// plots to roughly this many points.
        /// </summary>
        private const int ROCBASE_PLOT_COUNT = 1000;

        /// <summary>
        /// Returns 0 when there is no evaluation result, so callers cannot tell a missing result
        /// from a real threshold of zero.
        /// </summary>
        public double GetThres(Training tm)
        {
            double thres = 0;
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper != null)
            {
                thres = modelEvaluationResultWrapper.GetThres();
            }
            return thres;
        }

        /// <summary>
        /// Returns one metrics entry per threshold and reports which entry is the default through
        /// defaultMetrixIndex. Any exception, including a null evaluation result here, is logged
        /// and swallowed. In that case the caller gets whatever entries were added before the
        /// failure and an index of -1.
        /// </summary>
        public List<SodaCoreWrapper.EvalMetricsInfoWrapper> GetThresList(Training tm, out int defaultMetrixIndex)
        {
            List<SodaCoreWrapper.EvalMetricsInfoWrapper> evalMetricsInfoWrapperList = new List<SodaCoreWrapper.EvalMetricsInfoWrapper>();
            // Preset so that the out value is -1 whenever the try block does not reach its last
            // step.
            defaultMetrixIndex = -1;
            try
            {
                SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
                int size = (int)modelEvaluationResultWrapper.GetMetricsCount();
                SodaCoreWrapper.EvalMetricsInfoListWrapper evalMetricsInfoListWrapper = modelEvaluationResultWrapper.GetMetricsList();
                for (int i = 0; i < size; i++)
                {
                    evalMetricsInfoWrapperList.Add(evalMetricsInfoListWrapper.GetAt(i));
                }

                // Read only after the list is filled, so a failure during copying leaves the index
                // at -1 even if some entries were already added.
                defaultMetrixIndex = modelEvaluationResultWrapper.GetDefaultMetricsIndex();
            }
            catch (Exception ex)
            {
                // Message can be null for some exception types, so it is replaced with an empty
                // string before formatting.
                string errorMsg = ex.Message ?? String.Empty;
                Logger.Error(String.Format("[Error] GetThresList ErrorMessage = '{0}'", errorMsg));
            }
            return evalMetricsInfoWrapperList;
        }

        /// <summary>
        /// Builds two line series from the distribution plots, positive first and negative second.
        /// Chart bindings that style series by position rely on this order. When there is no
        /// result, the collection comes back empty.
        /// </summary>
        public LiveCharts.SeriesCollection GetPositiveNegatives(Training tm)
        {
            LiveCharts.SeriesCollection seriesCollection = new LiveCharts.SeriesCollection();
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper == null)
            {
                return seriesCollection;
            }

            // 陽性
            LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> positivePoints = new LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint>();
            SodaCoreWrapper.PlotsWrapper plotsWrapper = modelEvaluationResultWrapper.GetDistGraphPosiPlots();
            ulong size = plotsWrapper.GetSize();
            ulong i;
            for (i = 0; i < size; i++)
            {
                double x;
                double y;
                plotsWrapper.GetAt(i, out x, out y);
                positivePoints.Add(new LiveCharts.Defaults.ObservablePoint(x, y));
            }

            // The resource brush is cloned so that setting Opacity changes a private copy and
            // leaves the shared resource unchanged. Half opacity lets the two filled areas show
            // through where they overlap.
            var posBrush = ((Brush)GetStaticColorResource("ColorPositive")).Clone();
            posBrush.Opacity = 0.5;
            var posLineSeries = new LiveCharts.Wpf.LineSeries()
            {
                LineSmoothness = 0,
                Fill = posBrush,
                Stroke = posBrush,
                PointGeometry = null,
                Values = positivePoints,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            };
            seriesCollection.Add(posLineSeries);

            // 陰性
            LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> negativePoints = new LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint>();
            // Reuses the same wrapper and counter variables for the negative plot; the loop below
            // resets i itself.
            plotsWrapper = modelEvaluationResultWrapper.GetDistGraphNegaPlots();
            size = plotsWrapper.GetSize();
            i = 0;
            for (i = 0; i < size; i++)
            {
                double x;
                double y;
                plotsWrapper.GetAt(i, out x, out y);
                negativePoints.Add(new LiveCharts.Defaults.ObservablePoint(x, y));
            }

            var negBrush = ((Brush)GetStaticColorResource("ColorNegative")).Clone();
            negBrush.Opacity = 0.5;
            var negLineSeries = new LiveCharts.Wpf.LineSeries()
            {
                LineSmoothness = 0,
                Fill = negBrush,
                Stroke = negBrush,
                PointGeometry = null,
                Values = negativePoints,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            };
            seriesCollection.Add(negLineSeries);

            return seriesCollection;
        }

        /// <summary>
        /// Returns a dashed diagonal reference line followed by the ROC curve, both on a 0–100
        /// scale.
        /// </summary>
        public LiveCharts.SeriesCollection GetROCGraphs(Training tm)
        {
            LiveCharts.SeriesCollection seriesCollection = new LiveCharts.SeriesCollection();
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper == null)
            {
                return seriesCollection;
            }

            // エラー率: 50% 用の線
            LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> errorRatePoints = new LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint>();
            // The diagonal runs from (0,0) to (100,100) because the ROC points below are
            // multiplied by 100. Both lines therefore share percentage axes.
            errorRatePoints.Add(new LiveCharts.Defaults.ObservablePoint(0.0, 0.0));
            errorRatePoints.Add(new LiveCharts.Defaults.ObservablePoint(100.0, 100.0));
            var errorLineSeries = new LiveCharts.Wpf.LineSeries()
            {
                LineSmoothness = 0,
                Fill = Brushes.Transparent,
                Stroke = GetStaticColorResource("ColorpaletteGray2") as Brush,
                PointGeometry = null,
                StrokeDashArray = new DoubleCollection() { 3, 6 },
                Values = errorRatePoints,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            };
            seriesCollection.Add(errorLineSeries);

            // データ
            LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint> points = new LiveCharts.ChartValues<LiveCharts.Defaults.ObservablePoint>();
            SodaCoreWrapper.PlotsWrapper plotsWrapper = modelEvaluationResultWrapper.GetROCPlot();
            ulong size = plotsWrapper.GetSize();

            // ポイント数が 1,000 を超える場合は間引く
            double skipInterval = 1;
            // Thinning starts only above 1000 points; exactly 1000 points are all kept.
            if (ROCBASE_PLOT_COUNT < size)
            {
                // The step is rounded up so the kept count never exceeds the cap. For example,
                // 2500 points give 2500/1000 = 2.5, rounded to 3, which keeps indexes 0, 3, …,
                // 2499, i.e. 834 points. 1001 points give a step of 2, which keeps 501 points.
                skipInterval = Math.Ceiling(size /(double) ROCBASE_PLOT_COUNT);
            }

            for (ulong i = 0; i < size; i++)
            {
                // The ulong index is compared against a double step. The first point is always
                // kept, but the last point is kept only when its index is a multiple of the step.
                if (i % skipInterval == 0)
                {
                    double x;
                    double y;
                    plotsWrapper.GetAt(i, out x, out y);
                    // The wrapper's coordinates are scaled by 100 to match the percentage axes and
                    // the diagonal line above.
                    points.Add(new LiveCharts.Defaults.ObservablePoint(x * 100.0, y * 100.0));
                }
            }

            // The fill uses a cloned brush at 15% opacity, while the stroke uses the resource
            // brush directly, since only the clone is modified.
            var fillBrush = ((Brush)GetStaticColorResource("ColorAccent")).Clone();
            fillBrush.Opacity = 0.15;
            var lineSeries = new LiveCharts.Wpf.LineSeries()
            {
                LineSmoothness = 0,
                Fill = fillBrush,
                Stroke = GetStaticColorResource("ColorAccent") as Brush,
                PointGeometry = null,
                Values = points,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            };
            seriesCollection.Add(lineSeries);

            return seriesCollection;
        }

        /// <summary>
        /// Builds a table whose first row holds the column headers and whose remaining rows each
        /// start with a row-label cell followed by counts. The out parameters return the positive
        /// and negative label names and the sums of the first two value columns. It expects at
        /// least two labels, because labList[1] is read unconditionally near the end.
        /// </summary>
        public System.Data.DataTable GetConfusionMatrix(Training tm, SodaCoreWrapper.EvalMetricsInfoWrapper emi, out string positiveName, out string negativeName, out string leftColRowCount, out string rightColRowCount, out string totalRowCount)
        {
            positiveName = string.Empty;
            negativeName = string.Empty;
            leftColRowCount = string.Empty;
            rightColRowCount = string.Empty;
            totalRowCount = string.Empty;

            System.Data.DataTable dt = new System.Data.DataTable();
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper == null)
            {
                return dt;
            }

            // 一時リスト
            List<SortObject> tempLabList = new List<SortObject>();

            // ラベルリスト
            SodaCoreWrapper.CoreStringImmutableListWrapper tmp = modelEvaluationResultWrapper.GetConfusionMatrixLabels();
            int listSize = (int)tmp.GetSize();
            for (int i = 0; i < listSize; i++)
            {
                string str = tmp.GetAt(i).GetStr();
                tempLabList.Add(new SortObject() { Index = i, Object = str });
            }
            // Labels are sorted by name with the default string comparison, so the table order
            // does not depend on the order the result supplies.
            List<SortObject> labList = tempLabList.OrderBy(q => q.Object.ToString()).ToList();      // ラベル名でソート
            int labListSize = labList.Count;

            // Moves the label equal to PredictionTargetValue to the front so the positive class
            // comes first. For example, sorted labels "no","yes" with target "yes" become
            // "yes","no". If no label matches, the sorted order stays.
            for (int i = 0; i < labListSize; i++)
            {
                SortObject so = labList[i];
                if (so.Object.ToString().Equals(tm.PredictionTargetValue))
                {
                    if (i == 0)
                    {
                        break;
                    }
                    labList.Remove(so);         // 陽性を先頭に
                    labList.Insert(0, so);      // 陽性を先頭に
                    break;
                }
            }


            // データ
            int rowSize;
            int columnSize;
            // The number of labels shown is clamped to the smaller of the label count and both
            // matrix dimensions, so the cell loops never index past the matrix.
            modelEvaluationResultWrapper.GetConfusionMatrix().GetDims(out rowSize, out columnSize);
            if (listSize > (int)rowSize)
            {
                listSize = (int)rowSize;
            }

            if (listSize > (int)(columnSize))
            {
                listSize = (int)(columnSize);
            }

            // ヘッダー
            dt.Columns.Add("RowHeader", typeof(ViewModels.Items.DataGridCellItem));

            // Value columns are named by their position "0", "1", … in the reordered list, after
            // the "RowHeader" column. If adding a column fails, a column with an empty name is
            // added instead, so the column count still matches the label count.
            foreach (SortObject so in labList)
            {
                try
                {
                    dt.Columns.Add(labList.IndexOf(so).ToString(), typeof(ViewModels.Items.DataGridCellItem));
                }
                catch
                {
                    dt.Columns.Add("", typeof(ViewModels.Items.DataGridCellItem));
                }
            }

            int j = 0;
            System.Data.DataRow row = dt.NewRow();
            // The top-left cell is an empty header above the row-label column.
            var cellItemHeadFirst = new ViewModels.Items.DataGridCellItem(string.Empty, true)
            {
                IsHeader = true
            };
            row[j] = cellItemHeadFirst;
            j++;

            for (int i = 0; i < listSize; i++)
            {
                ViewModels.Items.DataGridCellItem cellItemHead = new ViewModels.Items.DataGridCellItem(labList[i].Object.ToString(), true)
                {
                    BorderPos = DataGridBorderPos.LeftTop,
                    IsHeader = true
                };

                // Only the last header cell draws a right border, closing the table's outer edge.
                if (i == listSize - 1)
                {
                    cellItemHead.BorderPos = DataGridBorderPos.LeftRightTop;
                }
                row[j] = cellItemHead; j++;
            }
            dt.Rows.Add(row);


            // 行ラベルと値
            List<List<double>> confusionMatrix = emi.GetConfusionMatrix().Get2DList();

            double leftColCount = 0;
            double rightColCount = 0;
            // Cells are read by their display positions i and k in the reordered label list.
            for (int i = 0; i < listSize; i++)
            {
                string labelV = labList[i].Object.ToString();
                j = 0;
                row = dt.NewRow();

                ViewModels.Items.DataGridCellItem cellItemHead = new ViewModels.Items.DataGridCellItem(labelV, true)
                {
                    BorderPos = DataGridBorderPos.LeftTop
                };
                
                if (i == listSize - 1)
                {
                    cellItemHead.BorderPos = DataGridBorderPos.LeftTopBottom;
                }
                row[j] = cellItemHead; j++;


                for (int k = 0; k < listSize; k++)
                {
                    double itemValue = confusionMatrix[i][k];
                    // Only the first two columns are summed. For example, the matrix
                    // [[40,10],[5,45]] gives left = 45, right = 55 and total = 100; any further
                    // columns are ignored.
                    if (k == 0)
                    {
                        leftColCount += itemValue;
                    }
                    else if (k == 1)
                    {
                        rightColCount += itemValue;
                    }

                    string labelH = labList[k].Object.ToString();
                    DataGridCellColor cellColor = DataGridCellColor.Default;

                    ViewModels.Items.DataGridCellItem cellItem = new ViewModels.Items.DataGridCellItem(Utility.ValueUtility.ToString(itemValue), true)
                    {
                        Background = cellColor,
                        FontSize = DataGridCellFontSize.MLarge,
                        IsBold = true,
                        Foreground = (i == 0) ? DataGridCellColor.Black_40 : DataGridCellColor.Black_70,
                        BorderPos = DataGridBorderPos.LeftTop
                    };

                    // Border selection: the last column closes on the right, the last row closes
                    // on the bottom, and the bottom-right cell, checked last, overrides both with
                    // a full border.
                    if (k == listSize - 1)
                    {
                        cellItem.BorderPos = DataGridBorderPos.LeftRightTop;
                    }

                    if (i == listSize - 1)
                    {
                        cellItem.BorderPos = DataGridBorderPos.LeftTopBottom;
                    }

                    if (k == listSize - 1 && i == listSize - 1)
                    {
                        cellItem.BorderPos = DataGridBorderPos.All;
                    }

                    row[j] = cellItem; j++;
                }
                dt.Rows.Add(row);
            }

            // The first label is the positive name only if it matched the prediction target.
            // Otherwise the second label is taken as positive, so the names follow the target
            // value rather than the position.
            if (labList[0].Object.ToString().Equals(tm.PredictionTargetValue))
            {
                positiveName = labList[0].Object.ToString();
                negativeName = labList[1].Object.ToString();
            }
            else
            {
                positiveName = labList[1].Object.ToString();
                negativeName = labList[0].Object.ToString();
            }
            leftColRowCount = leftColCount.ToString();
            rightColRowCount = rightColCount.ToString();
            totalRowCount = (leftColCount + rightColCount).ToString();

            // Marks every added row as unchanged, so the table has no pending changes when it is
            // bound.
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// Returns 0 when there is no evaluation result.
        /// </summary>
        public double GetPredDistAverageRate(Training tm)
        {
            double value = 0;
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper != null)
            {
                value = modelEvaluationResultWrapper.GetPredDistAverageRate();
            }
            return value;

        }

        /// <summary>
        /// Returns 0 when there is no evaluation result.
        /// </summary>
        public double GetDistTopAverageRate(Training tm)
        {
            double value = 0;
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper != null)
            {
                value = modelEvaluationResultWrapper.GetDistTopAverageRate();
            }
            return value;

        }

        /// <summary>
        /// Combines positive and negative count columns, stacked on Y axis 1, with a probability
        /// line drawn as percentages on Y axis 0. The three series are added in that order, and the
        /// collection comes back empty when there is no result.
        /// </summary>
        public LiveCharts.SeriesCollection GetDistributions(Training tm)
        {
            LiveCharts.SeriesCollection SeriesCollection = new LiveCharts.SeriesCollection();
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper == null)
            {
                return SeriesCollection;
            }

            // 陽性
            LiveCharts.ChartValues<double> positiveValues = new LiveCharts.ChartValues<double>();
            SodaCoreWrapper.SIntImmutableListWrapper predDistPosiNumsWrapper = modelEvaluationResultWrapper.GetPredDistPosiNums();
            int size = (int)predDistPosiNumsWrapper.GetSize();
            for (int i = 0; i < size; i++)
            {
                // Integer counts are converted to double because ChartValues<double> is used for
                // both stacked series.
                positiveValues.Add((double)predDistPosiNumsWrapper.GetAt(i));
            }

            Brush posBrush = ((Brush)GetStaticColorResource("ColorPositive")).Clone();
            var posStackedColumnSeries = new LiveCharts.Wpf.StackedColumnSeries()
            {
                Title = string.Empty,
                Fill = posBrush,
                StackMode = LiveCharts.StackMode.Values,
                DataLabels = false,
                ScalesYAt = 1,
                Values = positiveValues,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            };

            SeriesCollection.Add(posStackedColumnSeries);

            // 陰性
            LiveCharts.ChartValues<double> negaValues = new LiveCharts.ChartValues<double>();
            SodaCoreWrapper.SIntImmutableListWrapper predDistNegaNumsWrapper = modelEvaluationResultWrapper.GetPredDistNegaNums();
            size = (int)predDistNegaNumsWrapper.GetSize();
            for (int i = 0; i < size; i++)
            {
                negaValues.Add((double)predDistNegaNumsWrapper.GetAt(i));
            }

            Brush negBrush = ((Brush)GetStaticColorResource("ColorNegative")).Clone();
            var negStackedColumnSeries = new LiveCharts.Wpf.StackedColumnSeries()
            {
                Title = string.Empty,
                Fill = negBrush,
                StackMode = LiveCharts.StackMode.Values,
                DataLabels = false,
                ScalesYAt = 1,
                Values = negaValues,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            };
            SeriesCollection.Add(negStackedColumnSeries);

            // LineSeries
            LiveCharts.ChartValues<double> probValues = new LiveCharts.ChartValues<double>();
            SodaCoreWrapper.DoubleImmutableListWrapper predDistProbsWrapper = modelEvaluationResultWrapper.GetPredDistProbs();
            size = (int)predDistProbsWrapper.GetSize();
            for (int i = 0; i < size; i++)
            {
                // Probabilities are scaled by 100 so the line uses a percentage axis.
                probValues.Add(predDistProbsWrapper.GetAt(i) * 100);
            }

            var lineSeries = new LiveCharts.Wpf.LineSeries()
            {
                DataLabels = true,
                DataLabelsTemplate = (DataTemplate)Application.Current.Resources["OneTimeDataLabel"],
                LineSmoothness = 0,
                Foreground = GetStaticColorResource("ColorDark_70") as Brush,
                PointGeometry = LiveCharts.Wpf.DefaultGeometries.Circle,
                Stroke = GetStaticColorResource("ColorAccent") as Brush,
                PointForeground = GetStaticColorResource("ColorAccent") as Brush,
                Fill = Brushes.Transparent,
                ScalesYAt = 0,
                Title = string.Empty,
                Values = probValues,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            };
            SeriesCollection.Add(lineSeries);

            return SeriesCollection;
        }

        /// <summary>
        /// Returns the category names for the distribution chart's X axis, or an empty array when
        /// there is no result. It is meant to be paired with GetDistributions, which builds the
        /// values along that axis.
        /// </summary>
        public string[] GetDistributionXLablels(Training tm)
        {
            string[] xs = new string[0];
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper == null)
            {
                return xs;
            }

            SodaCoreWrapper.CoreStringImmutableListWrapper xListWrapper = modelEvaluationResultWrapper.GetPredDistAxisNames();
            int size, i;
            List<string> tmp = new List<string>();
            // The loop initialises both the size and the counter in its header, so the wrapper's
            // size is read once.
            for (size = (int)xListWrapper.GetSize(), i = 0; i < size; i++)
            {
                SodaCoreWrapper.CoreStringWrapper cs = xListWrapper.GetAt(i);
                tmp.Add(cs.GetStr());
            }
            xs = tmp.ToArray();

            return xs;
        }

        /// <summary>
        /// Returns a single percentage line from the top-distribution probabilities on Y axis 0, or
        /// an empty collection when there is no result.
        /// </summary>
        public LiveCharts.SeriesCollection GetDistributionTops(Training tm)
        {
            LiveCharts.SeriesCollection SeriesCollection = new LiveCharts.SeriesCollection();
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper == null)
            {
                return SeriesCollection;
            }

            // LineSeries
            LiveCharts.ChartValues<double> probValues = new LiveCharts.ChartValues<double>();
            SodaCoreWrapper.DoubleImmutableListWrapper distTopProbsWrapper = modelEvaluationResultWrapper.GetDistTopProbs();
            int size = (int)distTopProbsWrapper.GetSize();
            for (int i = 0; i < size; i++)
            {
                probValues.Add(distTopProbsWrapper.GetAt(i) * 100);
            }

            var lineSeries = new LiveCharts.Wpf.LineSeries()
            {
                DataLabels = true,
                DataLabelsTemplate = (DataTemplate)Application.Current.Resources["OneTimeDataLabel"],
                LineSmoothness = 0,
                Foreground = GetStaticColorResource("ColorAccent") as Brush,
                PointGeometry = LiveCharts.Wpf.DefaultGeometries.Circle,
                Stroke = GetStaticColorResource("ColorAccent") as Brush,
                PointForeground = GetStaticColorResource("ColorAccent") as Brush,
                Fill = Brushes.Transparent,
                ScalesYAt = 0,
                Values = probValues,
                FontSize = GetStaticNumberResource("FontSize_Small"),
            };
            SeriesCollection.Add(lineSeries);

            return SeriesCollection;
        }

        /// <summary>
        /// Returns the X-axis names that accompany GetDistributionTops, or an empty array when
        /// there is no result.
        /// </summary>
        public string[] GetDistributionTopXLablels(Training tm)
        {
            string[] xs = new string[0];
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = GetModelEvaluationResult(tm);
            if (modelEvaluationResultWrapper == null)
            {
                return xs;
            }

            SodaCoreWrapper.CoreStringImmutableListWrapper xListWrapper = modelEvaluationResultWrapper.GetDistTopAxisNames();
            int size, i;
            List<string> tmp = new List<string>();
            for (size = (int)xListWrapper.GetSize(), i = 0; i < size; i++)
            {
                SodaCoreWrapper.CoreStringWrapper cs = xListWrapper.GetAt(i);
                tmp.Add(cs.GetStr());
            }
            xs = tmp.ToArray();

            return xs;
        }

        /// <summary>
        /// The single access point to the evaluation result. It returns null when the training or
        /// its core is null, and most callers treat that null as "nothing to show".
        /// </summary>
        public SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper GetModelEvaluationResult(Training tm)
        {
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper modelEvaluationResultWrapper = null;
            if ((tm != null) && (tm.Core != null))
            {
                modelEvaluationResultWrapper = tm.Core.ModelEvaluationResultWithGraphPlots;
            }
            return modelEvaluationResultWrapper;
        }

        private object GetStaticColorResource(string key)
        {
            return Utility.StaticResourceManager.GetStaticResource(StaticResourceType.Color, key);
        }

        /// <summary>
        /// Returns 0 when the resource is missing or its text does not parse as a number. For
        /// example, a resource whose text is "12" yields 12.0. Parsing uses the current culture.
        /// </summary>
        private double GetStaticNumberResource(string key)
        {
            double value = 0.0;
            object resource = Utility.StaticResourceManager.GetStaticResource(StaticResourceType.Number, key);
            if ((resource != null) && (!double.TryParse(resource.ToString(), out value)))
            {
                value = 0.0;
            }
            return value;
        }

        /// <summary>
        /// メトリクスの値を取得する
        /// </summary>
        /// <param name="emi">メトリクス情報</param>
        /// <param name="type">タイプ</param>
        /// <returns>指定したタイプの値</returns>
        public double GetMetricsValue(SodaCoreWrapper.EvalMetricsInfoWrapper emi, EvaluationType type)
        {
            // Any EvaluationType not listed in the switch leaves the result at 0.
            double ret = 0;

            switch (type)
            {
                case EvaluationType.Accuracy:
                    ret = emi.GetAccuracy();
                    break;
                case EvaluationType.Precision:
                    ret = emi.GetPrecision();
                    break;
                case EvaluationType.Recall:
                    ret = emi.GetRecall();
                    break;
                case EvaluationType.F_measure:
                    ret = emi.GetFMeasure();
                    break;
            }

            return ret;
        }


        /// <summary>
        /// ソートオブジェクト
        /// </summary>
        private class SortObject
        {
            /// <summary>
            /// インデックス
            /// </summary>
            public int Index { get; set; }

            /// <summary>
            /// オブジェクト名
            /// </summary>
            public Object Object { get; set; }

        }
    }
}
