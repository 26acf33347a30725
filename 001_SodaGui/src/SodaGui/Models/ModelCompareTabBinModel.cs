/*
 * Turns trained models' evaluation results into LiveCharts series, a confusion-matrix DataTable
 * and plain numbers for a tab that compares models. Each public method takes a
 * ModelEvaluationResultWithGraphPlotsWrapper, which GetModelEvaluationResult gets from a Training,
 * or the metrics info picked by GetDefaultThres. It copies indexed values out of the wrapper lists
 * through GetSize and GetAt, then styles the output with brushes and font sizes looked up through
 * StaticResourceManager. GetROCGraphs is the one method that takes two results and overlays their
 * curves. The class keeps no state between calls, and most methods return an empty collection or
 * zero when the result is null.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SodaGui.Models
{
    /// <summary>
    /// Stateless helper: each method reads only its arguments and the shared static resources, so
    /// one instance can serve any number of calls in any order.
    /// </summary>
    public class ModelCompareTabBinModel
    {
        /// <summary>
        /// グラフの最大プロット数
        /// </summary>
        private const int ROCBASE_PLOT_COUNT = 1000;

        /// <summary>
        /// 使用するメトリクスを取得する
        /// </summary>
        /// <param name="mer"></param>
        /// <returns></returns>
        public SodaCoreWrapper.EvalMetricsInfoWrapper GetDefaultThres(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer)
        {
            // Stays null when any wrapper call below throws, so callers must handle a null metrics
            // entry.
            SodaCoreWrapper.EvalMetricsInfoWrapper result = null;
            try
            {
                var metrixCount = mer.GetMetricsCount();
                var metrix = mer.GetMetricsList();
                // Picks the metrics entry at the index that the evaluation result itself reports
                // as its default, rather than searching the list.
                result = metrix.GetAt(mer.GetDefaultMetricsIndex());
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed here, not rethrown; a null message is
                // replaced so the format call always gets a string.
                var err = e.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] GetDefaultThres ErrorMessage = '{0}'", err));
            }
            return result;
        }

        /// <summary>
        /// Xが評価値、Yの値がデータ数の陽性陰性のヒストグラム表示用点群を取得する
        /// </summary>
        /// <param name="mer"></param>
        /// <param name="maxVal"></param>
        /// <returns></returns>
        public SeriesCollection GetPositiveNegatives(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer, out double maxVal)
        {
            // One running maximum covers both the positive and the negative series, so both curves
            // can share a single Y-axis limit; it stays 0 when both plot lists are empty.
            double currentMaxVal = 0;
            SeriesCollection result = new SeriesCollection();
            if (mer == null)
            {
                maxVal = currentMaxVal;
                return result;
            }

            // Loop counters are ulong to match the wrapper's GetSize and GetAt index type, and
            // they are reused by both loops.
            ulong i, size;

            //陽性の点取得
            ChartValues<ObservablePoint> positiveCore = new ChartValues<ObservablePoint>();
            // Each entry holds an X (evaluation value) and a Y (data count), and they are copied
            // one by one into an observable point list.
            var postiveScoreList = mer.GetDistGraphPosiPlots();
            size = postiveScoreList.GetSize();
            for (i = 0; i < size; i++)
            {
                double xValue;
                double yValue;
                postiveScoreList.GetAt(i, out xValue, out yValue);
                positiveCore.Add(new ObservablePoint(xValue, yValue));
                if (currentMaxVal < yValue)
                {
                    currentMaxVal = yValue;
                }
            }

            // The resource brush is cloned before its opacity is changed, so the shared brush used
            // elsewhere keeps full opacity and any frozen resource is not modified.
            var lineColorPos = ((Brush)GetStaticColorResource("ColorPositive")).Clone();
            lineColorPos.Opacity = 0.5;

            var lsPos = new LineSeries();

            // Zero smoothness draws straight segments between points, a null point geometry hides
            // the markers, and the half-transparent fill under the line lets overlapping positive
            // and negative areas both stay visible.
            lsPos.LineSmoothness = 0;
            lsPos.Fill = lineColorPos;
            lsPos.Stroke = lineColorPos;
            lsPos.PointGeometry = null;
            lsPos.Values = positiveCore;
            lsPos.FontSize = GetStaticNumberResource("FontSize_Small");

            result.Add(lsPos);

            //陰性の点取得
            ChartValues<ObservablePoint> negativeCore = new ChartValues<ObservablePoint>();
            // Same steps as for the positive plots, with the negative color; this series is added
            // second.
            var negativeScoreList = mer.GetDistGraphNegaPlots();
            size = negativeScoreList.GetSize();
            for (i = 0; i < size; i++)
            {
                double xValue;
                double yValue;
                negativeScoreList.GetAt(i, out xValue, out yValue);
                negativeCore.Add(new ObservablePoint(xValue, yValue));
                if (currentMaxVal < yValue)
                {
                    currentMaxVal = yValue;
                }
            }

            var lineColorNega = ((Brush)GetStaticColorResource("ColorNegative")).Clone();
            lineColorNega.Opacity = 0.5;

            var lsNega = new LineSeries();

            lsNega.LineSmoothness = 0;
            lsNega.Fill = lineColorNega;
            lsNega.Stroke = lineColorNega;
            lsNega.PointGeometry = null;
            lsNega.Values = negativeCore;
            lsNega.FontSize = GetStaticNumberResource("FontSize_Small");


            result.Add(lsNega);

            // Example: positive Y values {2, 7} and negative Y values {5} give maxVal = 7.
            maxVal = currentMaxVal;

            return result;
        }

        /// <summary>
        /// Builds three series in this order: a dashed diagonal reference line, the comparison
        /// (old) model's ROC curve, then the new model's curve. Both curves are scaled to percent
        /// so they match the 0–100 diagonal. An empty collection comes back unless both results are
        /// given.
        /// </summary>
        public SeriesCollection GetROCGraphs(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper newMer, SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper oldMer)
        {
            SeriesCollection result = new SeriesCollection();
            if (newMer == null || oldMer == null)
            {
                return result;
            }

            ulong i, size;
            ////ROC曲線(ランダム用)
            ChartValues<ObservablePoint> randomCore = new ChartValues<ObservablePoint>();
            // Two points from (0,0) to (100,100) give the diagonal of a random classifier in the
            // percent scale used below.
            randomCore.Add(new ObservablePoint(0, 0));
            randomCore.Add(new ObservablePoint(100, 100));

            var lsRandom = new LineSeries();

            lsRandom.LineSmoothness = 0;
            lsRandom.Fill = Brushes.Transparent;
            lsRandom.Stroke = GetStaticColorResource("ColorpaletteGray2") as Brush;
            lsRandom.PointGeometry = null;
            // Dash pattern: 3 units drawn, 6 units blank, to set the reference line apart from the
            // model curves.
            lsRandom.StrokeDashArray = new DoubleCollection() { 3, 6 };
            lsRandom.Values = randomCore;
            lsRandom.FontSize = GetStaticNumberResource("FontSize_Small");

            result.Add(lsRandom);

            //ROC曲線(比較先)
            ChartValues<ObservablePoint> oldCore = new ChartValues<ObservablePoint>();
            SodaCoreWrapper.PlotsWrapper optOldRocs = oldMer.GetROCPlot();
            size = optOldRocs.GetSize();

            // Thins long curves to at most ROCBASE_PLOT_COUNT points by keeping every skip-th
            // point. Example: 2500 points gives skip = ceil(2.5) = 3, so indices 0, 3, …, 2499 are
            // kept, which is 834 points. At 1000 points or fewer, skip stays 1 and every point is
            // kept.
            double skipOldNum = 1;
            if (ROCBASE_PLOT_COUNT < size)
            {
                skipOldNum = Math.Ceiling(size / (double)ROCBASE_PLOT_COUNT);
            }

            for (i = 0; i < size; i++)
            {
                // The ulong index is converted to double for the modulo against the double step;
                // index 0 is always kept, so the curve keeps its first point.
                if (i % skipOldNum == 0)
                {
                    double xValue;
                    double yValue;
                    optOldRocs.GetAt(i, out xValue, out yValue);
                    // Plot coordinates are multiplied by 100 so the curve shares the 0–100 range
                    // of the diagonal line.
                    oldCore.Add(new ObservablePoint(xValue * 100, yValue * 100));
                }
            }

            //ダークだとブルーライトを調整すると白く表示された時と同じくらいの明るさなので、アイコンの色+透過で線を引く
            var lineColorOld = ((Brush)GetStaticColorResource("UpdateOldIconColor")).Clone();
            lineColorOld.Opacity = 0.15;

            var lsOld = new LineSeries();

            lsOld.LineSmoothness = 0;
            lsOld.Fill = lineColorOld;
            // The stroke uses the resource brush itself at full opacity, so the outline stays
            // strong while only the clone used for the fill is faded to 0.15.
            lsOld.Stroke = GetStaticColorResource("UpdateOldIconColor") as Brush;
            lsOld.PointGeometry = null;
            lsOld.Values = oldCore;
            lsOld.FontSize = GetStaticNumberResource("FontSize_Small");

            result.Add(lsOld);

            //ROC曲線(比較元)
            ChartValues<ObservablePoint> newCore = new ChartValues<ObservablePoint>();
            SodaCoreWrapper.PlotsWrapper newRocs = newMer.GetROCPlot();
            size = newRocs.GetSize();

            // The step is worked out again from this curve's own size, so each model's curve is
            // thinned on its own.
            double skipNewNum = 1;
            if (ROCBASE_PLOT_COUNT < size)
            {
                skipNewNum = Math.Ceiling(size / (double)ROCBASE_PLOT_COUNT);
            }

            for (i = 0; i < size; i++)
            {
                if (i % skipNewNum == 0)
                {
                    double xValue;
                    double yValue;
                    newRocs.GetAt(i, out xValue, out yValue);
                    newCore.Add(new ObservablePoint(xValue * 100, yValue * 100));
                }
            }
            var lineColorNew = ((Brush)GetStaticColorResource("UpdateNewIconColor")).Clone();
            lineColorNew.Opacity = 0.15;

            var lsNew = new LineSeries();

            lsNew.LineSmoothness = 0;
            lsNew.Fill = lineColorNew;
            lsNew.Stroke = GetStaticColorResource("UpdateNewIconColor") as Brush;
            lsNew.PointGeometry = null;
            lsNew.Values = newCore;
            lsNew.FontSize = GetStaticNumberResource("FontSize_Small");

            result.Add(lsNew);

            return result;
        }
        /// <summary>
        /// Builds the confusion matrix as a table of DataGridCellItem cells. One header row of
        /// labels comes first, then one row per label, and each row starts with its label cell. The
        /// out parameters return the positive and negative label names and the raw matrix values
        /// read from the metrics info.
        /// </summary>
        public DataTable GetConfusionMatrix(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer, SodaCoreWrapper.EvalMetricsInfoWrapper emi, string predictionTargetValue, out string positiveName, out string negativeName, out List<List<double>> resmetricList)
        {
            positiveName = string.Empty;
            negativeName = string.Empty;
            resmetricList = new List<List<double>>();
            DataTable dt = new DataTable();
            if (mer == null)
            {
                return dt;
            }

            int i, j, Count;
            List<SortObject> list = new List<SortObject>();

            //ラベルの取得(陽性と陰性に分かるようにする)
            var labelList = mer.GetConfusionMatrixLabels();
            Count = labelList.GetSize();
            for (i = 0; i < Count; i++)
            {
                var label = labelList.GetAt(i).GetStr();
                list.Add(new SortObject { Index = i, Object = label });
            }

            // Labels are sorted by their text using the default string comparer before the
            // prediction target is moved to the front.
            var sortedResult = list.OrderBy(q => q.Object.ToString()).ToList();

            //見てわかるように陽性を先頭に持ってくる
            var sortedResultCount = sortedResult.Count;
            // Example: labels "yes" and "no" sort to ["no", "yes"]; with target "yes" the list
            // becomes ["yes", "no"]. If the target is already first or is not found, the order
            // stays as sorted.
            for (i = 0; i < sortedResultCount; i++)
            {
                SortObject swapX = sortedResult[i];
                if (swapX.Object.ToString().Equals(predictionTargetValue))
                {
                    if (i == 0)
                    {
                        break;
                    }
                    // Remove then Insert moves only the target to index 0; the other labels keep
                    // their sorted order.
                    sortedResult.Remove(swapX);
                    sortedResult.Insert(0, swapX);
                    break;
                }
            }
            //生成する混合セルの数を取得
            int maxCount; int row; int col;
            // The number of rows and columns drawn is the smallest of the label count and the
            // matrix's two dimensions. Example: 3 labels with a 2×2 matrix draw 2×2.
            mer.GetConfusionMatrix().GetDims(out row, out col);

            if (Count > row)
            {
                Count = row;
            }
            if (Count > col)
            {
                Count = col;
            }

            //列の定義
            dt.Columns.Add("RowHeader", typeof(DataGridCellItem));
            foreach (var s in sortedResult)
            {
                try
                {
                    dt.Columns.Add(sortedResult.IndexOf(s).ToString(), typeof(DataGridCellItem));

                }
                catch
                {
                    // If adding a named column throws, an unnamed column is added instead, so the
                    // column count still matches the label count.
                    dt.Columns.Add("", typeof(DataGridCellItem));
                }
            }


            //1行目の定義
            var colIndex = 0;
            var eachrow = dt.NewRow();

            // The top-left corner cell is an empty header above the row-label column.
            var lookiesCell = new DataGridCellItem(string.Empty, true);
            lookiesCell.IsHeader = true;
            eachrow[colIndex] = lookiesCell;
            colIndex++;

            for (i = 0; i < Count; i++)
            {
                // Column headers get a left and top border; the last one also gets a right border
                // to close the header row.
                lookiesCell = new DataGridCellItem(sortedResult[i].Object.ToString(), true);
                lookiesCell.BorderPos = DataGridBorderPos.LeftTop;
                lookiesCell.IsHeader = true;
                if (i == Count - 1)
                {
                    lookiesCell.BorderPos = DataGridBorderPos.LeftRightTop;
                }
                eachrow[colIndex] = lookiesCell;
                colIndex++;
            }

            dt.Rows.Add(eachrow);

            //2行目以降の定義

            var resList = emi.GetConfusionMatrix();
            var metrix = resList.Get2DList();
            resmetricList = metrix;
            for (i = 0; i < Count; i++)
            {
                var rowLabel = sortedResult[i].Object.ToString();
                colIndex = 0;
                eachrow = dt.NewRow();

                lookiesCell = new DataGridCellItem(rowLabel, true);
                lookiesCell.BorderPos = DataGridBorderPos.LeftTop;
                if (i == Count - 1)
                {
                    lookiesCell.BorderPos = DataGridBorderPos.LeftTopBottom;
                }

                eachrow[colIndex] = lookiesCell;
                colIndex++;

                for (j = 0; j < Count; j++)
                {
                    // Rows and columns are read with positions from the reordered label list, so
                    // row i and column j line up with the headers drawn above.
                    double val = metrix[i][j];

                    var colLabel = sortedResult[j].Object.ToString();
                    DataGridCellColor bgStyle = DataGridCellColor.Default;

                    lookiesCell = new DataGridCellItem(ValueUtility.ToString(val), true);
                    lookiesCell.Background = bgStyle;
                    lookiesCell.FontSize = DataGridCellFontSize.MLarge;
                    lookiesCell.IsBold = true;
                    // The first row, which holds the prediction target after the reordering above,
                    // is shown in the primary color; the other rows use the secondary color.
                    lookiesCell.Foreground = i == 0 ? DataGridCellColor.Primary : DataGridCellColor.Secondary;
                    lookiesCell.BorderPos = DataGridBorderPos.LeftTop;
                    // Later checks override earlier ones: the last column closes on the right, the
                    // last row closes at the bottom, and the bottom-right cell takes every border.
                    if (j == Count - 1)
                    {
                        lookiesCell.BorderPos = DataGridBorderPos.LeftRightTop;
                    }
                    if (i == Count - 1)
                    {
                        lookiesCell.BorderPos = DataGridBorderPos.LeftTopBottom;
                    }
                    if (j == Count - 1 && i == Count - 1)
                    {
                        lookiesCell.BorderPos = DataGridBorderPos.All;
                    }

                    eachrow[colIndex] = lookiesCell;
                    colIndex++;
                }

                dt.Rows.Add(eachrow);

            }
            // Example: sorted ["yes", "no"] with target "yes" gives positive "yes" and negative
            // "no". If the target did not match, the second label is taken as positive and the
            // first as negative.
            if (sortedResult[0].Object.ToString().Equals(predictionTargetValue))
            {
                positiveName = sortedResult[0].Object.ToString();
                negativeName = sortedResult[1].Object.ToString();
            }
            else
            {
                positiveName = sortedResult[1].Object.ToString();
                negativeName = sortedResult[0].Object.ToString();
            }

            // Marks every added row as unchanged, so the returned table has no pending row
            // changes.
            dt.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// Returns 0 rather than throwing when no evaluation result is given.
        /// </summary>
        public double GetPredDistAverageRate(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer)
        {
            double result = 0;
            if (mer != null)
            {
                result = mer.GetPredDistAverageRate();
            }
            return result;
        }

        /// <summary>
        /// Returns 0 rather than throwing when no evaluation result is given.
        /// </summary>
        public double GetDistTopAverageRate(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer)
        {
            double result = 0;
            if (mer != null)
            {
                result = mer.GetDistTopAverageRate();
            }
            return result;
        }
        /// <summary>
        /// Builds stacked positive and negative count columns on Y axis 1 and a line of predicted
        /// probabilities in percent on Y axis 0. maxValue gets the tallest stacked column.
        /// </summary>
        public SeriesCollection GetDistributions(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer, out double maxValue)
        {
            SeriesCollection result = new SeriesCollection();
            maxValue = 0;
            if (mer == null)
            {
                return result;
            }

            int i, n;

            ChartValues<double> posiBars = new ChartValues<double>();
            var posiList = mer.GetPredDistPosiNums();
            n = posiList.GetSize();
            for (i = 0; i < n; i++)
            {
                posiBars.Add(posiList.GetAt(i));
            }

            // Stacking by value puts each bin's negative count on top of its positive count.
            var PosSeries = new StackedColumnSeries
            {
                Title = string.Empty,
                Fill = ((Brush)GetStaticColorResource("ColorPositive")).Clone(),
                StackMode = StackMode.Values,
                DataLabels = false,
                ScalesYAt = 1,
                Values = posiBars
            };
            PosSeries.FontSize = GetStaticNumberResource("FontSize_Small");

            result.Add(PosSeries);

            ChartValues<double> negaBars = new ChartValues<double>();
            var negaList = mer.GetPredDistNegaNums();
            n = negaList.GetSize();
            for (i = 0; i < n; i++)
            {
                negaBars.Add(negaList.GetAt(i));
            }

            var negaSeries = new StackedColumnSeries
            {
                Title = string.Empty,
                Fill = ((Brush)GetStaticColorResource("ColorNegative")).Clone(),
                StackMode = StackMode.Values,
                DataLabels = false,
                ScalesYAt = 1,
                Values = negaBars
            };
            negaSeries.FontSize = GetStaticNumberResource("FontSize_Small");

            result.Add(negaSeries);

            // The maximum is computed only when both lists are the same length; otherwise maxValue
            // stays 0. Example: positives [3, 5] and negatives [4, 1] give stack heights 7 and 6,
            // so maxValue = 7.
            if (negaList.GetSize() == posiList.GetSize())
            {
                var maxTarget = 0.0;
                for (var j = 0; j < negaList.GetSize(); j++)
                {
                    var curVal = negaList.GetAt(j) + posiList.GetAt(j);
                    if (maxTarget < curVal)
                    {
                        maxTarget = curVal;
                    }
                }
                maxValue = maxTarget;
            }

            ChartValues<double> lineBars = new ChartValues<double>();
            var probList = mer.GetPredDistProbs();
            n = probList.GetSize();
            for (i = 0; i < n; i++)
            {
                // Probabilities are turned into percent and rounded to two decimals. Example:
                // 0.4567 becomes 45.67.
                var val = Math.Round(probList.GetAt(i) * 100, 2);
                lineBars.Add(val);
            }
            // Data labels use the "OneTimeDataLabel" template from the application resources; the
            // line plots against axis 0, which is separate from the columns' axis 1.
            var tmplineSeries = new LineSeries
            {
                DataLabels = true,
                DataLabelsTemplate = (DataTemplate)System.Windows.Application.Current.Resources["OneTimeDataLabel"],
                LineSmoothness = 0,
                Foreground = GetStaticColorResource("ColorDark_70") as Brush,
                PointGeometry = DefaultGeometries.Circle,
                Stroke = GetStaticColorResource("ColorAccent") as Brush,
                PointForeground = GetStaticColorResource("ColorAccent") as Brush,
                Fill = Brushes.Transparent,
                ScalesYAt = 0,
                Title = string.Empty,
                Values = lineBars
            };

            result.Add(tmplineSeries);
            tmplineSeries.FontSize = GetStaticNumberResource("FontSize_Small");

            return result;
        }

        /// <summary>
        /// Returns the X-axis label strings in the wrapper's order, or an empty array when the
        /// evaluation result is null.
        /// </summary>
        public string[] GetDistributionXLablels(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer)
        {
            string[] result = new string[0];
            if (mer == null)
            {
                return result;
            }

            var labels = mer.GetPredDistAxisNames();
            List<string> tmp = new List<string>();
            int i, n = labels.GetSize();

            for(i = 0; i < n; i++)
            {
                var label = labels.GetAt(i);
                tmp.Add(label.GetStr());
            }

            result = tmp.ToArray();

            return result;
        }

        /// <summary>
        /// Like the probability line in GetDistributions, but for the top-distribution
        /// probabilities and without any count columns; values are again percent rounded to two
        /// decimals.
        /// </summary>
        public SeriesCollection GetDistributionTops(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer)
        {
            SeriesCollection result = new SeriesCollection();
            if (mer == null)
            {
                return result;
            }

            ChartValues<double> lineBars = new ChartValues<double>();
            int i, n;
            var tops = mer.GetDistTopProbs();
            n = tops.GetSize();
            for (i = 0; i < n; i++)
            {
                var val = Math.Round(tops.GetAt(i) * 100, 2);
                lineBars.Add(val);
            }
            var tmplineSeries = new LineSeries
            {
                DataLabels = true,
                DataLabelsTemplate = (DataTemplate)System.Windows.Application.Current.Resources["OneTimeDataLabel"],
                LineSmoothness = 0,
                Foreground = GetStaticColorResource("ColorAccent") as Brush,
                PointGeometry = DefaultGeometries.Circle,
                Stroke = GetStaticColorResource("ColorAccent") as Brush,
                PointForeground = GetStaticColorResource("ColorAccent") as Brush,
                Fill = Brushes.Transparent,
                ScalesYAt = 0,
                Values = lineBars
            };

            result.Add(tmplineSeries);
            tmplineSeries.FontSize = GetStaticNumberResource("FontSize_Small");

            return result;
        }

        /// <summary>
        /// Same copy as GetDistributionXLablels, but from the top-distribution axis names.
        /// </summary>
        public string[] GetDistributionTopXLablels(SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer)
        {
            string[] result = new string[0];
            if (mer == null)
            {
                return result;
            }

            var labels = mer.GetDistTopAxisNames();

            List<string> tmp = new List<string>();
            int i, n = labels.GetSize();

            for (i = 0; i < n; i++)
            {
                var label = labels.GetAt(i);
                tmp.Add(label.GetStr());
            }

            result = tmp.ToArray();

            return result;
        }

        /// <summary>
        /// Returns null when the training or its core is missing, which the other methods treat as
        /// "no result".
        /// </summary>
        public SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper GetModelEvaluationResult(Training tm)
        {
            SodaCoreWrapper.ModelEvaluationResultWithGraphPlotsWrapper mer = null;

            if (tm != null && tm.Core != null)
            {
                mer = tm.Core.ModelEvaluationResultWithGraphPlots;
            }

            return mer;
        }

        /// <summary>
        /// Flattens the matrix row by row into one string joined by "-". Example: [[1, 2], [3, 4]]
        /// gives "1-2-3-4"; an empty matrix gives an empty string.
        /// </summary>
        public string GetTableLog(List<List<double>> confusionMetrix)
        {
            var tempAc = string.Empty;
            int i = 0;
            foreach (var row in confusionMetrix)
            {
                foreach (var cellValue in row)
                {
                    if (i != 0)
                    {
                        tempAc += "-";
                    }
                    tempAc += cellValue.ToString();
                    i++;
                }
            }
            return tempAc;
        }

        /// <summary>
        /// Returns the raw resource object; callers either cast it directly to Brush or use "as
        /// Brush", which yields null for a non-brush resource.
        /// </summary>
        private object GetStaticColorResource(string key)
        {
            return StaticResourceManager.GetStaticResource(StaticResourceType.Color, key);
        }
        /// <summary>
        /// Parses the resource's string form; a missing or unparsable resource yields 0.0, so the
        /// font size falls back to 0.
        /// </summary>
        private double GetStaticNumberResource(string key)
        {
            double result = 0;
            var res = StaticResourceManager.GetStaticResource(StaticResourceType.Number, key);
            if (res != null)
            {
                if (!double.TryParse(res.ToString(), out result))
                {
                    result = 0.0;
                }
            }
            return result;
        }

        /// <summary>
        /// Any evaluation type not listed in the switch returns 0.
        /// </summary>
        public double GetMetricsValue(SodaCoreWrapper.EvalMetricsInfoWrapper emi, EvaluationType type)
        {
            double result = 0;
            switch (type)
            {
                case EvaluationType.Accuracy:
                    result = emi.GetAccuracy();
                    break;
                case EvaluationType.Precision:
                    result = emi.GetPrecision();
                    break;
                case EvaluationType.Recall:
                    result = emi.GetRecall();
                    break;
                case EvaluationType.F_measure:
                    result = emi.GetFMeasure();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Pairs a confusion-matrix label with its position in the label list while the labels are
        /// sorted and reordered.
        /// </summary>
        class SortObject
        {
            public int Index { get; set; }
            public object Object { get; set; }
        }

    }
}
