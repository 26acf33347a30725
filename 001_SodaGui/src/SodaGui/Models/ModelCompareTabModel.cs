/*
 * Turns the core's model-comparison results into data for the comparison tab. It builds metric
 * rows setting an old model against a new one, a confusion-matrix DataTable with a styled header
 * row, a scatter chart of error plots, summary text and one-line log strings.
 * GetEvaluationValueDic reads each model's metrics into a dictionary keyed by EvaluationType for
 * the given prediction type. SetEvaluationValue pairs the old and new dictionaries row by row, and
 * GetModelUpdateLogValue can flatten one dictionary into a log string. GetConfusionMatrix also
 * returns the raw matrix through an out parameter, which GetTableLog can flatten. The methods
 * share no mutable state, and each export method logs any failure and swallows it.
 */
using LiveCharts;
using LiveCharts.Wpf;
using SodaCoreWrapper;
using SodaGui;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace SodaGui.Models
{
    /// <summary>
    /// Stateless helper for the model-comparison tab: every public method works only from its
    /// arguments and returns new objects, so calls can come in any order.
    /// </summary>
    public class ModelCompareTabModel
    {
        /// <summary>
        /// Pairs a confusion-matrix label with its position in the label list so the labels can be
        /// sorted by text in GetPositiveNagativeName.
        /// </summary>
        private class SortObject
        {
            public int Index { get; set; }
            public object Object { get; set; }
        }

        private InfluenceManager influenceManager;

        public ModelCompareTabModel()
        {
            influenceManager = new InfluenceManager();
        }

        /// <summary>
        /// Returns an empty collection when the analysis has no summarized result. Otherwise it
        /// builds one Effectiveness per summary entry, in the summary's own order, always with
        /// ColumnTypeID.None.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Effectiveness> GetEffectiveness(SodaCoreWrapper.AnalysisResultWrapper alw, PredictionType type)
        {
            var timelineObjs = new System.Collections.ObjectModel.ObservableCollection<Effectiveness>();
            var summaryData = alw.GetSummarizedResult();
            if (summaryData == null)
            {
                return timelineObjs;
            }

            int relevantCnt = System.Convert.ToInt32(summaryData.GetSize());
            for (int relevantCol = 0; relevantCol < relevantCnt; relevantCol++)
            {
                var tmpRelevant = summaryData.GetAt(relevantCol);
                var tmpItem = new Effectiveness(summaryData.GetAt(relevantCol), SodaCoreWrapper.ColumnWrapper.ColumnTypeID.None, type);
                timelineObjs.Add(tmpItem);
            }

            return timelineObjs;
        }

        /// <summary>
        /// Fills the two out names and returns true, or returns false with both names empty if the
        /// core throws a SodaCoreException. Numeric and timeline predictions take the fixed names
        /// from resources. Classification results take their names from the confusion-matrix
        /// labels. Any other combination, including a null or different wrapper, leaves both names
        /// empty and still returns true.
        /// </summary>
        public bool GetPositiveNagativeName(PredictionType type, string targetValue, SodaCoreWrapper.ModelEvaluationResultWrapper mer, out string positiveName, out string negativeName)
        {
            bool suc = true;
            positiveName = string.Empty;
            negativeName = string.Empty;
            try
            {
                if (type == PredictionType.NumericalPrediction || type == PredictionType.TimelinePrediction)
                {
                    positiveName = SodaGui.Properties.Resources.IDS_Influence_Num_Positive_Name;
                    negativeName = SodaGui.Properties.Resources.IDS_Influence_Num_Negative_Name;
                }
                else if (mer != null && mer is ModelEvaluationResultWithGraphPlotsWrapper)
                {
                    // The labels are wrapped with their index so that sorting by text below keeps
                    // a record of where each label came from.
                    var tmpSortList = new List<SortObject>();
                    var labels = ((ModelEvaluationResultWithGraphPlotsWrapper)mer).GetConfusionMatrixLabels();
                    int tmpLabesCnt = System.Convert.ToInt32(labels.GetSize());
                    for (int i = 0; i < tmpLabesCnt; i++)
                    {
                        SodaCoreWrapper.CoreStringWrapper coreStrWrap = labels.GetAt(i);
                        tmpSortList.Add(new SortObject() { Index = i, Object = coreStrWrap.GetStr() });
                    }

                    // The labels are sorted by text so the pair comes out in a fixed order.
                    // Example: labels "yes" and "no" with targetValue "yes" sort to "no", "yes".
                    // The first entry does not match the target, so the else branch gives positive
                    // "yes" and negative "no". Only the first two sorted labels are ever used.
                    var tmpSortedList = tmpSortList.OrderBy(q => q.Object.ToString()).ToList();
                    if (tmpSortedList[0].Object.ToString().Equals(targetValue))
                    {
                        positiveName = tmpSortedList[0].Object.ToString();
                        negativeName = tmpSortedList[1].Object.ToString();
                    }
                    else
                    {
                        positiveName = tmpSortedList[1].Object.ToString();
                        negativeName = tmpSortedList[0].Object.ToString();
                    }
                }
            }
            catch (SodaCoreWrapper.SodaCoreException coreEx)
            {
                var errCode = coreEx.ErrorCode;
                Logger.Error(string.Format("[Error] GetPositiveNagativeName ErrorCode = {0}", coreEx.ErrorCode));
                suc = false;
            }

            return suc;
        }

        /// <summary>
        /// Rebuilds evalList in place with one row per metric. Each row holds the old value, the
        /// new value, a signed difference and whether the new model is at least as good. The old
        /// and new evaluations must both be the wrapper subtype that matches tm.PredictionType,
        /// because the indexers below read keys that GetEvaluationValueDic adds only in that case.
        /// A null evalList is ignored, and prediction types without a case leave the list empty.
        /// </summary>
        public void SetEvaluationValue(Training tm, System.Collections.ObjectModel.ObservableCollection<EvaluationItem> evalList)
        {

            if (evalList == null)
            {
                return;
            }

            // The list is cleared before any core call, so if a later call fails the caller is
            // left with an empty list, not stale rows.
            evalList.Clear();

            var oldEval = tm.Core.ModelComparationResultWrapper.GetOldModelEvaluationResult();
            var newEval = tm.Core.ModelComparationResultWrapper.GetNewModelEvaluationResult();

            var oldDic = GetEvaluationValueDic(tm.PredictionType, oldEval);
            var newDic = GetEvaluationValueDic(tm.PredictionType, newEval);


            switch (tm.PredictionType)
            {
                // Each value is shown with "{0:P2}", which keeps four decimal places of the
                // fraction. Each value is rounded to four places before subtracting so the
                // difference agrees with the two displayed percentages. Example: old 0.81234 and
                // new 0.81256 round to 0.8123 and 0.8126, giving 0.0003 (0.03%), and the displayed
                // values read 81.23% and 81.26%. The final bool uses the unrounded difference, and
                // 0 <= means higher is better for these metrics.
                case PredictionType.BinaryClassification:
                    // AUC
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationSummary_AUC,
                            ValueUtility.ToString(oldDic[EvaluationType.AUC], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.AUC], "{0:P2}"),
                            ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.AUC], 4) - Math.Round(oldDic[EvaluationType.AUC],4), true),
                            0 <= newDic[EvaluationType.AUC] - oldDic[EvaluationType.AUC]));
                    // 正解率
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationSummary_Accuracy,
                            ValueUtility.ToString(oldDic[EvaluationType.Accuracy], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.Accuracy], "{0:P2}"),
                            ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.Accuracy], 4) - Math.Round(oldDic[EvaluationType.Accuracy], 4), true),
                            0 <= newDic[EvaluationType.Accuracy] - oldDic[EvaluationType.Accuracy]));
                    // 精度
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_Precision,
                           ValueUtility.ToString(oldDic[EvaluationType.Precision], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.Precision], "{0:P2}"),
                           ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.Precision],4) - Math.Round(oldDic[EvaluationType.Precision],4), true),
                           0 <= newDic[EvaluationType.Precision] - oldDic[EvaluationType.Precision]));
                    // 再現率
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_Recall,
                            ValueUtility.ToString(oldDic[EvaluationType.Recall], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.Recall], "{0:P2}"),
                            ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.Recall],4) - Math.Round(oldDic[EvaluationType.Recall],4), true),
                            0 <= newDic[EvaluationType.Recall] - oldDic[EvaluationType.Recall]));
                    // F値
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_F_measure,
                              ValueUtility.ToString(oldDic[EvaluationType.F_measure], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.F_measure], "{0:P2}"),
                              ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.F_measure],4) - Math.Round(oldDic[EvaluationType.F_measure],4), true),
                              0 <= newDic[EvaluationType.F_measure] - oldDic[EvaluationType.F_measure]));
                    break;

                // Same layout as the binary case, but the metrics come from the PrecisionAvg,
                // RecallAvg and F_measureAvg keys, and no AUC row is added.
                case PredictionType.MultiClassification:
                    // 正解率
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_Accuracy,
                            ValueUtility.ToString(oldDic[EvaluationType.Accuracy], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.Accuracy], "{0:P2}"),
                            ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.Accuracy], 4) - Math.Round(oldDic[EvaluationType.Accuracy], 4), true),
                            0 <= newDic[EvaluationType.Accuracy] - oldDic[EvaluationType.Accuracy]));
                    // 精度
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_Enum_EvaluationType_PrecisionAvg,
                           ValueUtility.ToString(oldDic[EvaluationType.PrecisionAvg], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.PrecisionAvg], "{0:P2}"),
                           ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.PrecisionAvg], 4) - Math.Round(oldDic[EvaluationType.PrecisionAvg], 4), true),
                           0 <= newDic[EvaluationType.PrecisionAvg] - oldDic[EvaluationType.PrecisionAvg]));
                    // 再現率
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_Enum_EvaluationType_RecallAvg,
                            ValueUtility.ToString(oldDic[EvaluationType.RecallAvg], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.RecallAvg], "{0:P2}"),
                            ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.RecallAvg], 4) - Math.Round(oldDic[EvaluationType.RecallAvg], 4), true),
                            0 <= newDic[EvaluationType.RecallAvg] - oldDic[EvaluationType.RecallAvg]));
                    // F値
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_Enum_EvaluationType_F_measureAvg,
                              ValueUtility.ToString(oldDic[EvaluationType.F_measureAvg], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.F_measureAvg], "{0:P2}"),
                              ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.F_measureAvg], 4) - Math.Round(oldDic[EvaluationType.F_measureAvg], 4), true),
                              0 <= newDic[EvaluationType.F_measureAvg] - oldDic[EvaluationType.F_measureAvg]));
                    break;
                // For the absolute error metrics, the difference is parsed back from the display
                // strings so it matches exactly what is shown. Because these are errors, the last
                // argument uses 0 >=, so a new value equal to or below the old one counts as
                // better. These rows pass false to GetSymbolStringVal, while the percentage rows
                // pass true.
                case PredictionType.NumericalPrediction:

                    var oldStr = ValueUtility.PredaValueToString(oldDic[EvaluationType.ErrorMedian]);
                    var newStr = ValueUtility.PredaValueToString(newDic[EvaluationType.ErrorMedian]);
                    // 誤差中央値
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_ErrorMedian,
                            oldStr, newStr,
                            ValueUtility.GetSymbolStringVal(Math.Round(double.Parse(newStr) - double.Parse(oldStr), 4), false),
                            0 >= newDic[EvaluationType.ErrorMedian] - oldDic[EvaluationType.ErrorMedian]));
                    // 相対誤差中央値
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_ErrorRateMedian,
                            ValueUtility.ToString(oldDic[EvaluationType.ErrorRateMedian], "{0:P2}"), ValueUtility.ToString(newDic[EvaluationType.ErrorRateMedian], "{0:P2}"),
                            ValueUtility.GetSymbolStringVal(Math.Round(newDic[EvaluationType.ErrorRateMedian], 4) - Math.Round(oldDic[EvaluationType.ErrorRateMedian], 4), true),
                            0 >= newDic[EvaluationType.ErrorRateMedian] - oldDic[EvaluationType.ErrorRateMedian]));

                    oldStr = ValueUtility.PredaValueToString(oldDic[EvaluationType.ErrorMean]);
                    newStr = ValueUtility.PredaValueToString(newDic[EvaluationType.ErrorMean]);
                    // 誤差
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_MeanAbsoluteError,
                            oldStr, newStr,
                            ValueUtility.GetSymbolStringVal(Math.Round(double.Parse(newStr) - double.Parse(oldStr), 4), false),
                            0 >= newDic[EvaluationType.ErrorMean] - oldDic[EvaluationType.ErrorMean]));

                    oldStr = ValueUtility.PredaValueToString(oldDic[EvaluationType.RMSE]);
                    newStr = ValueUtility.PredaValueToString(newDic[EvaluationType.RMSE]);
                    // RMSE
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_RMSE,
                            oldStr, newStr,
                            ValueUtility.GetSymbolStringVal(Math.Round(double.Parse(newStr) - double.Parse(oldStr), 4), false),
                            0 >= newDic[EvaluationType.RMSE] - oldDic[EvaluationType.RMSE]));

                    // R squared reuses the string-based difference, but unlike the error rows it
                    // counts the new model as better when its value is equal or higher (0 <=).
                    oldStr = ValueUtility.PredaValueToString(oldDic[EvaluationType.RSquared]);
                    newStr = ValueUtility.PredaValueToString(newDic[EvaluationType.RSquared]);
                    // 決定係数
                    evalList.Add(new EvaluationItem(Properties.Resources.IDS_EvaluationResult_RSquared,
                            oldStr, newStr,
                            ValueUtility.GetSymbolStringVal(Math.Round(double.Parse(newStr) - double.Parse(oldStr), 4), false),
                            0 <= newDic[EvaluationType.RSquared] - oldDic[EvaluationType.RSquared]));
                    break;
                default:
                    break;
            }
        }
                
        /// <summary>
        /// Returns a new dictionary holding only the metrics that match the prediction type. It is
        /// empty when the wrapper is not the expected subtype (null included, since "is" fails on
        /// null) or when the type has no case, such as TimelinePrediction. Each key is added once
        /// per call, so Add cannot hit a duplicate.
        /// </summary>
        public Dictionary<EvaluationType, double> GetEvaluationValueDic(PredictionType type, SodaCoreWrapper.ModelEvaluationResultWrapper modelEvaluationResult)
        {
            var res = new Dictionary<EvaluationType, double>();

            switch (type)
            {
                case PredictionType.BinaryClassification:
                    if (modelEvaluationResult is ModelEvaluationResultWithGraphPlotsWrapper)
                    {
                        var bin = (ModelEvaluationResultWithGraphPlotsWrapper)modelEvaluationResult;
                        res.Add(EvaluationType.AUC, bin.GetAuc());
                        res.Add(EvaluationType.Accuracy, bin.GetAccuracy());
                        res.Add(EvaluationType.Precision, bin.GetPrecision());
                        res.Add(EvaluationType.Recall, bin.GetRecall());
                        res.Add(EvaluationType.F_measure, bin.GetFmeasure());
                    }
                    break;
                case PredictionType.MultiClassification:
                    if (modelEvaluationResult is ModelEvaluationResultMultiClassifyWrapper)
                    {
                        var multi = (ModelEvaluationResultMultiClassifyWrapper)modelEvaluationResult;
                        res.Add(EvaluationType.Accuracy, multi.GetAccuracy());
                        res.Add(EvaluationType.PrecisionAvg, multi.GetPrecision());
                        res.Add(EvaluationType.RecallAvg, multi.GetRecall());
                        res.Add(EvaluationType.F_measureAvg, multi.GetFmeasure());
                    }
                    break;
                case PredictionType.NumericalPrediction:
                    if (modelEvaluationResult is ModelEvaluationResultRegressionWrapper)
                    {
                        var reg = (ModelEvaluationResultRegressionWrapper)modelEvaluationResult;
                        res.Add(EvaluationType.ErrorMedian, reg.GetMedianAbsoluteError());
                        res.Add(EvaluationType.ErrorRateMedian, reg.GetMedianAbsoluteErrorRate());
                        res.Add(EvaluationType.ErrorMean, reg.GetMeanAbsoluteError());
                        res.Add(EvaluationType.RMSE, reg.GetRootMeanSquaredError());
                        res.Add(EvaluationType.RSquared, reg.GetRSquared());
                    }
                    break;
                default:
                    break;
            }

            return res;
        }

        /// <summary>
        /// Builds a DataTable with a header row followed by one row per class. The columns are
        /// "RowHeader", "0" and "1". The full core matrix is returned through resmetricList, while
        /// the table shows at most the top-left two-by-two block. A null matrix gives an empty
        /// table with no columns and an empty list.
        /// </summary>
        public DataTable GetConfusionMatrix(DoubleImmutableMatrixWrapper dimw, out List<List<double>> resmetricList)
        {
            string actualTxt = string.Empty;
            string predictedTxt = string.Empty;
            resmetricList = new List<List<double>>();
            var res = new DataTable();
            if (dimw == null)
            {
                return res;
            }

            int actualCnt;
            int predictedCnt;
            var headers = new List<string>();
            headers.Add("正解");
            headers.Add("不正解");

            // tableCnt is min(2, rows, cols). Example: a 3x3 matrix gives 2, so only the first two
            // rows and columns are shown; a 1x1 matrix gives 1; a matrix with no rows gives 0, so
            // only the header row is added. The table always has three columns, so cells past
            // tableCnt stay unset.
            var tableCnt = 2;
            int ro = 0;
            int col = 0;
            dimw.GetDims(out ro, out col);
            if (tableCnt > ro)
            {
                tableCnt = ro;
            }

            if (tableCnt > col)
            {
                tableCnt = col;
            }

            res.Columns.Add("RowHeader", typeof(DataGridCellItem));

            // Columns are named by each header's position, "0" and "1", not by its text, so the
            // header text exists only in cell values.
            foreach (var header in headers)
            {
                try
                {
                    res.Columns.Add(headers.IndexOf(header).ToString(), typeof(DataGridCellItem));
                }
                catch (Exception ex)
                {
                    res.Columns.Add("", typeof(DataGridCellItem));
                }
            }

            // First header cell: an empty corner cell above the row headers.
            int colcnt = 0;
            var tmpRowCol = res.NewRow();
            var tmpDataCell = new DataGridCellItem(string.Empty, true);
            tmpDataCell.IsHeader = true;
            tmpRowCol[colcnt] = tmpDataCell;
            colcnt++; // １行目はスキップするため、なし

            // Column headers get left and top borders; the last one also gets a right border,
            // which closes the grid on the right.
            for (actualCnt = 0; actualCnt < tableCnt; actualCnt++)
            {
                tmpDataCell = new DataGridCellItem(headers[actualCnt].ToString(), true);
                tmpDataCell.BorderPos = DataGridBorderPos.LeftTop;
                tmpDataCell.IsHeader = true;
                if (actualCnt == tableCnt - 1)
                {
                    tmpDataCell.BorderPos = DataGridBorderPos.LeftRightTop;
                }

                tmpRowCol[colcnt] = tmpDataCell;
                colcnt++;
            }

            res.Rows.Add(tmpRowCol);

            // resmetricList is the list returned by Get2DList, including any rows and columns
            // beyond tableCnt.
            var tmpMatrix = dimw.Get2DList();
            resmetricList = tmpMatrix;
            for (actualCnt = 0; actualCnt < tableCnt; actualCnt++)
            {
                var actualHeader = headers[actualCnt].ToString();
                colcnt = 0;
                tmpRowCol = res.NewRow();
                tmpDataCell = new DataGridCellItem(actualHeader, true);
                tmpDataCell.BorderPos = DataGridBorderPos.LeftTop;
                if (actualCnt == tableCnt - 1)
                {
                    tmpDataCell.BorderPos = DataGridBorderPos.LeftTopBottom;
                }

                tmpRowCol[colcnt] = tmpDataCell;
                colcnt++;

                // Border choice is layered, and later checks override earlier ones. A cell on the
                // last column gets a right border, one on the last row gets a bottom border, and
                // the bottom-right cell gets all four. Values in the first row are red and all
                // later rows are blue.
                for (predictedCnt = 0; predictedCnt < tableCnt; predictedCnt++)
                {
                    var cellMatrix = tmpMatrix[actualCnt][predictedCnt];
                    var predHeader = headers[predictedCnt].ToString();
                    var tmpColor = DataGridCellColor.Default;

                    // Table分だけ追加する
                    tmpDataCell = new DataGridCellItem(ValueUtility.ToString(cellMatrix, null), true);
                    tmpDataCell.Background = tmpColor;
                    tmpDataCell.FontSize = DataGridCellFontSize.MLarge;
                    tmpDataCell.IsBold = true;
                    tmpDataCell.Foreground = (actualCnt == 0) ? DataGridCellColor.Red : DataGridCellColor.Blue;

                    tmpDataCell.BorderPos = DataGridBorderPos.LeftTop;
                    if (predictedCnt == tableCnt - 1)
                    {
                        tmpDataCell.BorderPos = DataGridBorderPos.LeftRightTop;
                    }

                    if (actualCnt == tableCnt - 1)
                    {
                        tmpDataCell.BorderPos = DataGridBorderPos.LeftTopBottom;
                    }

                    if (predictedCnt == tableCnt - 1 && actualCnt == tableCnt - 1)
                    {
                        tmpDataCell.BorderPos = DataGridBorderPos.All;
                    }

                    tmpRowCol[colcnt] = tmpDataCell;
                    colcnt++;
                }

                res.Rows.Add(tmpRowCol);
            }

            // AcceptChanges marks every added row as unchanged, so the table starts with no
            // pending edits.
            res.AcceptChanges();
            return res;
        }

        /// <summary>
        /// Builds three series: a y = x reference line from the axis minimum to the axis maximum,
        /// then the worsened plots, then the improved plots. The axis limits also go out through
        /// minVal and maxVal so the caller can size both chart axes to the same range, which keeps
        /// the reference line on the diagonal.
        /// </summary>
        public SeriesCollection GetErrorDistributions(ModelComparationResultWrapper mcr, out double minVal, out double maxVal)
        {
            var chartValues = new SeriesCollection();

            double minError = mcr.GetErrorGraphAxisMin();
            double maxError = mcr.GetErrorGraphAxisMax();

            minVal = minError;
            maxVal = maxError;

            // Clone gives a modifiable copy, so setting Opacity does not change the shared
            // resource brush, which would throw if that brush were frozen.
            var assistColor = ((Brush)StaticResourceManager.GetStaticResource(StaticResourceType.Color, "ColorDark")).Clone();
            assistColor.Opacity = 0.5;
            // PointGeometry null draws the reference line with no point markers, and the
            // transparent Fill leaves the area under the line unfilled.
            chartValues.Add(new LineSeries()
            {
                Values = new ChartValues<LiveCharts.Defaults.ObservablePoint>
                    {
                        new LiveCharts.Defaults.ObservablePoint(minError, minError),
                        new LiveCharts.Defaults.ObservablePoint(maxError, maxError),
                    },
                Fill = System.Windows.Media.Brushes.Transparent,
                Stroke = assistColor,
                Title = string.Empty,
                StrokeThickness = 1,
                PointGeometry = null,
                FontSize = 12,
            });

            var negativeColor = ((Brush)StaticResourceManager.GetStaticResource(StaticResourceType.Color, "PredaNegativeColor")).Clone();
            var negativeVals = new ChartValues<LiveCharts.Defaults.ScatterPoint>();
            var negativeCollection = mcr.GetErrorGraphWorsenPlots();
            // Each worsened plot becomes a scatter point with weight 1, so every point in this
            // series carries the same weight.
            for (ulong i = 0, iMax = negativeCollection.GetSize(); i < iMax; i++)
            {
                double x, y;
                negativeCollection.GetAt(i, out x, out y);
                negativeVals.Add(new LiveCharts.Defaults.ScatterPoint(x, y, 1));
            }

            var negativeSeries = new ScatterSeries()
            {
                Stroke = negativeColor,
                Fill = negativeColor,
                PointGeometry = DefaultGeometries.Circle,
                MinPointShapeDiameter = 1,
                MaxPointShapeDiameter = 8,
                Values = negativeVals,
                FontSize = 12,
            };

            chartValues.Add(negativeSeries);

            var positiveColor = ((Brush)StaticResourceManager.GetStaticResource(StaticResourceType.Color, "PredaPositiveColor")).Clone();
            var positiveVals = new ChartValues<LiveCharts.Defaults.ScatterPoint>();

            // Improved plots are read the same way as the worsened ones, but drawn with the
            // positive colour.
            var positiveCollection = mcr.GetErrorGraphImprovePlots();
            for (ulong i = 0, iMax = positiveCollection.GetSize(); i < iMax; i++)
            {
                double x, y;
                positiveCollection.GetAt(i, out x, out y);
                positiveVals.Add(new LiveCharts.Defaults.ScatterPoint(x, y, 1));
            }

            var positiveSeries = new ScatterSeries()
            {
                Stroke = positiveColor,
                Fill = positiveColor,
                PointGeometry = DefaultGeometries.Circle,
                MinPointShapeDiameter = 1,
                MaxPointShapeDiameter = 8,
                Values = positiveVals,
                FontSize = 12,
            };

            chartValues.Add(positiveSeries);

            return chartValues;
        }
        /// <summary>
        /// Maps a core summary comment ID from 1 to 5 onto its resource text; any other ID returns
        /// an empty string.
        /// </summary>
        public string GetSummaryComment(int commentID)
        {
            string res = string.Empty;

            switch (commentID)
            {
                case 1:
                    res = Properties.Resources.IDS_ModelCompare_SumamryComment1;
                    break;
                case 2:
                    res = Properties.Resources.IDS_ModelCompare_SumamryComment2;
                    break;
                case 3:
                    res = Properties.Resources.IDS_ModelCompare_SumamryComment3;
                    break;
                case 4:
                    res = Properties.Resources.IDS_ModelCompare_SumamryComment4;
                    break;
                case 5:
                    res = Properties.Resources.IDS_ModelCompare_SumamryComment5;
                    break;
                default:
                    break;
            }

            return res;
        }

        /// <summary>
        /// Writes the core's correct matrix to outputPath as CSV. A failure is only logged, so the
        /// caller cannot tell it from success.
        /// </summary>
        public void ExportCorrectMatrix(ModelComparationResultWrapper mcrw, string outputPath)
        {
            try
            {
                mcrw.ExportCorrectMatrix(OutputFileFormat.CSV, PathStringWrapper.FromString(outputPath));
            }
            catch (Exception ex)
            {
                var errMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] ExportCorrectMatrix - ErrorMessage = '{0}'", errMessage));
            }
        }

        /// <summary>
        /// Exports the confusion matrix for evalWrap as CSV. It silently does nothing when either
        /// wrapper is null, and any exception is logged and swallowed.
        /// </summary>
        public void ExportConfusionMatrix(DataAnalyzerProjectWrapper analyzer, ModelEvaluationResultWrapper evalWrap, string outputPath)
        {
            try
            {
                if (analyzer != null && evalWrap != null)
                {
                    analyzer.ExportConfusionMatrix(evalWrap, OutputFileFormat.CSV, PathStringWrapper.FromString(outputPath));
                }
            }
            catch (Exception ex)
            {
                var errMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] ExportConfusionMatrix - ErrorMessage = '{0}'", errMessage));
            }
        }
        /// <summary>
        /// Exports the comparison metrics as CSV; as with the other exports, a failure is logged
        /// and not rethrown.
        /// </summary>
        public void ExportComparationMetrics(ModelComparationResultWrapper mcrw, string outputPath)
        {
            try
            {
                mcrw.ExportComparationMetrics(OutputFileFormat.CSV, PathStringWrapper.FromString(outputPath));
            }
            catch (Exception ex)
            {
                var errMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] ExportComparationMetrics - ErrorMessage = '{0}'", errMessage));
            }
        }

        /// <summary>
        /// Maps the core's level from 1 to 9 onto a 1.0 to 5.0 scale in half steps, that is 1 + (n
        /// - 1) / 2. Example: level 6 gives 3.5. A null result gives 3.0, and any value outside 1
        /// to 9 gives 1.0.
        /// </summary>
        public double GetModelLevel(ModelEvaluationResultWrapper evaluationRes)
        {
            var level = 3.0;
            if (evaluationRes != null)
            {
                switch (evaluationRes.GetModelLevel())
                {
                    case 1:
                        level = 1;
                        break;
                    case 2:
                        level = 1.5;
                        break;
                    case 3:
                        level = 2;
                        break;
                    case 4:
                        level = 2.5;
                        break;
                    case 5:
                        level = 3;
                        break;
                    case 6:
                        level = 3.5;
                        break;
                    case 7:
                        level = 4;
                        break;
                    case 8:
                        level = 4.5;
                        break;
                    case 9:
                        level = 5;
                        break;
                    default:
                        level = 1;
                        break;
                }
            }

            return level;
        }

        /// <summary>
        /// Joins one formatted entry per metric with "_", in the dictionary's enumeration order. It
        /// chooses the old or new resource format string according to isOld. An empty dictionary
        /// gives an empty string.
        /// </summary>
        public string GetModelUpdateLogValue(Dictionary<EvaluationType, double> evaldic, bool isOld)
        {
            string result = string.Empty;

            int index = 0;

            foreach (var kv in evaldic)
            {
                if (index != 0)
                {
                    result += "_";
                }

                // Underscores are removed from the metric name so the only underscores left in the
                // result are separators. Example: F_measure is written as "Fmeasure".
                string key = kv.Key.ToString();
                key = key.Replace("_", "");

                if (isOld)
                {
                    result += string.Format(Properties.Resources.IDS_ModelUpdateResult_OldLogValueFormat, key, kv.Value.ToString());
                }
                else
                {
                    result += string.Format(Properties.Resources.IDS_ModelUpdateResult_NewLogValueFormat, key, kv.Value.ToString());
                }
                index++;
            }

            return result;
        }


        /// <summary>
        /// Flattens the matrix row by row into one string with "-" between values. Example: [[5,
        /// 2], [1, 7]] gives "5-2-1-7". The index counter is shared across rows, so no separator
        /// comes before the first value of the whole matrix, but one does come between rows. An
        /// empty matrix gives an empty string.
        /// </summary>
        public string GetTableLog(List<List<double>> confusionMetrix)
        {
            string result = string.Empty;

            int index = 0;

            foreach (var row in confusionMetrix)
            {
                foreach (var col in row)
                {
                    if (index != 0)
                    {
                        result += "-";
                    }

                    result += col.ToString();

                    index++;
                }
            }

            return result;


        }
    }
}
