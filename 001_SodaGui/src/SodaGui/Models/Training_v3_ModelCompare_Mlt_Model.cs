/*
 * Turns a multiclass model evaluation result into a display grid for a confusion matrix, and holds
 * rows for a before/after evaluation comparison. GetModelEvaluationResult takes the evaluation
 * result out of a Training object. GetConfusionMatrix then reads that result's labels, count
 * matrix, recall map and precision map, and builds a DataTable whose cells are DataGridCellItem
 * objects. Labels are sorted as plain strings, but each keeps its original position, so matrix
 * lookups still follow the core's own ordering. The table has a header row, then one row per class
 * ending in its recall, then a footer row of per-class precision.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SodaCoreWrapper;
using Newtonsoft.Json;
using SodaGui.Utility;
using SodaGui.Properties;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models
{
    public class ModelCompareTabMltModel
    {
        /// <summary>
        /// When mer is null, the result is an empty table with no columns. Otherwise, the cell in
        /// sorted row i and sorted column j comes from the matrix at the two labels' original
        /// indices.
        /// </summary>
        public DataTable GetConfusionMatrix(ModelEvaluationResultMultiClassifyWrapper mer)
        {
            DataTable dt = new DataTable();
            if (mer == null)
            {
                return dt;
            }

            // CoreString型でなく、string型でソートする為に、別のリストを経由してソートしたものを作る
            int i, j;
            // Each entry pairs a label string with its position in the core label list, so the
            // original position can still address the matrix after sorting.
            List<SortObject> tmplist = new List<SortObject>();
            CoreStringImmutableListWrapper row_labels = mer.GetConfusionMatrixLabels();
            int rsize = row_labels.GetSize();
            for (i = 0; i < rsize; i++)
            {
                string str = row_labels.GetAt(i).GetStr();
                tmplist.Add(new SortObject { Index = i, Object = str });
            }
            // For labels b, a, c at positions 0, 1, 2, the sorted list is a(1), b(0), c(2).
            List<SortObject> sortedlist = tmplist.OrderBy(x => x.Object.ToString()).ToList();

            DoubleImmutableMatrixWrapper confusion_matrix = mer.GetConfusionMatrix();
            int row_size, column_size;
            confusion_matrix.GetDims(out row_size, out column_size);

            // 表示させる
            if (rsize > row_size)
                rsize = row_size;

            if (rsize > column_size)
                rsize = column_size;

            dt.Columns.Add("RowHeader", typeof(DataGridCellItem));
            foreach (var o in sortedlist)
            {
                // Column names are just the sorted positions "0", "1" and so on. IndexOf matches
                // by reference because SortObject does not override equality, so equal label
                // strings still get distinct names.
                dt.Columns.Add(sortedlist.IndexOf(o).ToString(), typeof(DataGridCellItem));
            }
            dt.Columns.Add(Resources.IDS_EvaluationResult_Mlt_Prediction_Total, typeof(DataGridCellItem));

            int index = 0;
            // Header row: a blank corner cell, one bold label per sorted class, then the total
            // heading.
            DataRow row = dt.NewRow();

            DataGridCellItem item_corner = new DataGridCellItem(string.Empty, true);
            item_corner.BorderPos = DataGridBorderPos.RightBottom;
            row[index] = item_corner;
            index++;
            for (i = 0; i < rsize; i++)
            {
                DataGridCellItem item_col_label = new DataGridCellItem(sortedlist[i].Object.ToString(), true);
                item_col_label.BorderPos = DataGridBorderPos.TopRightBottom;
                row[index] = item_col_label;
                index++;
            }
            DataGridCellItem item_total = new DataGridCellItem(Resources.IDS_EvaluationResult_Mlt_Prediction_Total, true);
            item_total.Foreground = DataGridCellColor.Positive;
            item_total.BorderPos = DataGridBorderPos.TopRightBottom;
            item_total.IsBold = true;
            row[index] = item_total;
            index++;
            dt.Rows.Add(row);

            ProbabilitiesMapWrapper recall_map = mer.GetRecallMap();
            // One key wrapper serves every recall and precision lookup, and its text is set just
            // before each GetValue call.
            CoreStringWrapper key = CoreStringWrapper.FromString(string.Empty);
            for (i = 0; i < rsize; i++)
            {
                string objective_var = sortedlist[i].Object.ToString();
                index = 0;
                row = dt.NewRow();
                DataGridCellItem item_row_label = new DataGridCellItem(objective_var, true);
                item_row_label.BorderPos = DataGridBorderPos.LeftRightBottom;
                row[index] = item_row_label;
                index++;
                for (j = 0; j < rsize; j++)
                {
                    // Both coordinates go through the saved original indices. With the example
                    // ordering, cell (0,1) reads GetAt(1, 0).
                    double db = confusion_matrix.GetAt(sortedlist[i].Index, sortedlist[j].Index);
                    DataGridCellItem item_cell = new DataGridCellItem(ValueUtility.ToString(db), true);
                    item_cell.BorderPos = DataGridBorderPos.RightBottom;
                    item_cell.FontSize = DataGridCellFontSize.MLarge;
                    // Diagonal cells, where the row and column are the same class, are drawn bold
                    // in the positive colour.
                    if (i == j)
                    {
                        item_cell.Background = DataGridCellColor.Default;
                        item_cell.IsBold = true;
                        item_cell.Foreground = DataGridCellColor.Positive;
                    }
                    row[index] = item_cell;
                    index++;
                }
                double recall;
                // If the recall lookup throws a SodaCoreException, such as for a label missing
                // from the map, the error is logged and the cell shows 0.0000 instead of stopping
                // the table.
                try
                {
                    key.SetStr(objective_var);
                    recall = recall_map.GetValue(key);
                }
                catch (SodaCoreException e)
                {
                    int error = e.ErrorCode;
                    Logger.Error(string.Format("[Error] GetConfusionMatrix DataError ErrorCode = {0}", e.ErrorCode));
                    recall = 0.0;
                }
                // The last cell of each class row holds that class's recall, formatted to four
                // decimals.
                DataGridCellItem item_recall = new DataGridCellItem(ValueUtility.ToString(recall, "{0:0.0000}"), true);
                item_recall.BorderPos = DataGridBorderPos.RightBottom;
                item_recall.Foreground = DataGridCellColor.Positive;
                item_recall.IsBold = true;
                row[index] = item_recall;
                index++;
                dt.Rows.Add(row);
            }

            // Footer row: the real-number total heading, each class's precision under that class's
            // column, and a blank cell under the total column.
            index = 0;
            row = dt.NewRow();
            DataGridCellItem item_precision = new DataGridCellItem(Resources.IDS_EvaluationResult_Mlt_RealNumber_Total, true);
            item_precision.BorderPos = DataGridBorderPos.LeftRightBottom;
            item_precision.Foreground = DataGridCellColor.Positive;
            item_precision.IsBold = true;
            row[index] = item_precision;
            index++;
            ProbabilitiesMapWrapper precision_map = mer.GetPrecisionMap();
            for (i = 0; i < rsize; i++)
            {
                double precision;
                try
                {
                    key.SetStr(sortedlist[i].Object.ToString());
                    // Precision is looked up by the same label string that heads the column, so it
                    // stays aligned with the sorted order.
                    precision = precision_map.GetValue(key);
                }
                catch (SodaCoreException e)
                {
                    int error = e.ErrorCode;
                    Logger.Error(string.Format("[Error] GetConfusionMatrix FotterError ErrorCode = {0}", e.ErrorCode));
                    precision = 0.0;
                }
                DataGridCellItem item_precisionValue = new DataGridCellItem(ValueUtility.ToString(precision, "{0:0.0000}"), true);
                item_precisionValue.BorderPos = DataGridBorderPos.RightBottom;
                item_precisionValue.Foreground = DataGridCellColor.Positive;
                item_precisionValue.IsBold = true;
                row[index] = item_precisionValue;
                index++;
            }
            // This blank cell fills the final column, so the footer has as many cells as the
            // header.
            item_total = new DataGridCellItem(string.Empty, true);
            item_total.BorderPos = DataGridBorderPos.RightBottom;
            row[index] = item_total;
            index++;
            dt.Rows.Add(row);

            // AcceptChanges marks every added row as unchanged, so the returned table has no
            // pending edits.
            dt.AcceptChanges();

            return dt;
        }

        /// <summary>
        /// Returns null when the training object or its core is missing. GetConfusionMatrix accepts
        /// that null and returns an empty table.
        /// </summary>
        public ModelEvaluationResultMultiClassifyWrapper GetModelEvaluationResult(Training tm)
        {
            ModelEvaluationResultMultiClassifyWrapper result = null;

            if (tm != null && tm.Core != null)
            {
                result = tm.Core.ModelEvaluationResultMultiClassify;
            }

            return result;
        }

        /// <summary>
        /// Index is the label's position in the core label list and Object is its string. Only the
        /// string is used for ordering.
        /// </summary>
        private class SortObject
        {
            public int Index { get; set; }
            public object Object { get; set; }
        }
    }

    /// <summary>
    /// One row of a before/after comparison. The three values are held as ready-to-show strings, so
    /// IsIncrease carries the direction of change separately.
    /// </summary>
    public class EvaluationItem
    {
        public EvaluationItem(string evaluationName, string beforeVal, string afterVal, string compareVal, bool isIncrease)
        {
            EvaluationName = evaluationName;
            UpdateBeforeValue = beforeVal;
            UpdateAfterValue = afterVal;
            CompareValue = compareVal;
            IsIncrease = isIncrease;
        }
        /// <summary>
        /// 評価項目名を取得/設定します。
        /// </summary>
        public string EvaluationName { get; set; }
        /// <summary>
        /// 更新前の値を取得/設定します。
        /// </summary>
        public string UpdateBeforeValue { get; set; }
        /// <summary>
        /// 更新後の値を取得/設定します。
        /// </summary>
        public string UpdateAfterValue { get; set; }
        /// <summary>
        /// 比較値を取得/設定します。
        /// </summary>
        public string CompareValue { get; set; }
        /// <summary>
        /// 比較値が増加しているか
        /// </summary>
        public bool IsIncrease { get; set; }
    }
}
