/*
 * Builds the display table for a multiclass confusion matrix and exports the matrix as CSV, both
 * from the evaluation result that GetModelEvaluationResult reads off the training object.
 * GetConfusionMatrix sorts the labels by text but remembers each label's original index, so it can
 * read matrix cells in sorted order. It then writes a header row of labels, one row per label with
 * its counts, its recall and its row total, and a footer row with each label's precision. The
 * header's last cell is filled in only at the end, once the grand total of all counts is known.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Documents;
using SodaCoreWrapper;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models
{
    public class ModelAccuracyDetailMltModel : ModelAccuracyModelBase
    {
        /// <summary>
        /// 混同行列情報を取得
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <param name="emptyColumnIndex">空白列のインデックス</param>
        /// <returns></returns>
        public DataTable GetConfusionMatrix(Training tm, out int emptyColumnIndex)
        {
            // The table comes back empty, with emptyColumnIndex at -1, when there is no evaluation
            // result.
            DataTable dataTable = new DataTable();

            ModelEvaluationResultMultiClassifyWrapper resultMlt = GetModelEvaluationResult(tm);
            emptyColumnIndex = -1;
            if (resultMlt == null)
            {
                return dataTable;
            }

            int i, j;
            // Each label is paired with its position in the core's label list, because the matrix
            // is indexed in that order, not in sorted order.
            List<SortObject> sortLabelList = new List<SortObject>();
            CoreStringImmutableListWrapper labels = resultMlt.GetConfusionMatrixLabels();
            int labelCount = (int) labels.GetSize();
            for (i = 0; i < labelCount; i++)
            {
                string str = labels.GetAt(i).GetStr();
                sortLabelList.Add(new SortObject() { Index = i, Object = str });
            }
            // Sorting uses the default string comparison of the label text, so labels
            // ["dog","cat"] become [cat(Index 1), dog(Index 0)].
            List<SortObject> sortLabels = sortLabelList.OrderBy(list => list.Object.ToString()).ToList();

            DoubleImmutableMatrixWrapper matrixWrapper = resultMlt.GetConfusionMatrix();
            int rowCount, column;
            matrixWrapper.GetDims(out rowCount, out column);
            // labelCount is clamped to both matrix dimensions so that every GetAt call below stays
            // inside the matrix.
            if (labelCount > rowCount)
            {
                labelCount = rowCount;
            }
            if (labelCount > column)
            {
                labelCount = column;
            }

            dataTable.Columns.Add("RowHeader", typeof(DataGridCellItem));
            // A column is added for every sorted label, even when labelCount was clamped; columns
            // past the clamp are left unfilled.
            foreach (var item in sortLabels)
            {
                // Label columns are named by sorted position ("0", "1", ...), not by label text.
                dataTable.Columns.Add(sortLabels.IndexOf(item).ToString(), typeof(DataGridCellItem));
            }
            dataTable.Columns.Add(Resources.IDS_EvaluationResult_Mlt_Prediction_Total, typeof(DataGridCellItem));
            // The final layout is RowHeader, one column per label, the recall column, a blank
            // spacer column, and a last column that holds row totals.
            dataTable.Columns.Add("Empty", typeof(DataGridCellItem));
            dataTable.Columns.Add("", typeof(DataGridCellItem));

            //Row記録
            int col = 0;
            DataRow headerRow = dataTable.NewRow();
            var emptyCell = new DataGridCellItem(string.Empty, isTitleConvertLineSpace: true);
            emptyCell.BorderPos = DataGridBorderPos.RightBottom;
            headerRow[col] = emptyCell;
            col++;
            for (i = 0; i < labelCount; i++)
            {
                DataGridCellItem cellItem = new DataGridCellItem(sortLabels[i].Object.ToString(), isTitleConvertLineSpace: true);
                cellItem.BorderPos = DataGridBorderPos.TopRightBottom;
                headerRow[col] = cellItem;
                col++;
            }

            DataGridCellItem cellItem1;
            cellItem1 = new DataGridCellItem(Resources.IDS_EvaluationResult_Mlt_Prediction_Total, isTitleConvertLineSpace: true);
            cellItem1.Foreground = DataGridCellColor.Positive;
            cellItem1.BorderPos = DataGridBorderPos.TopRightBottom;
            cellItem1.IsBold = true;
            headerRow[col] = cellItem1;
            col++;

            cellItem1 = new DataGridCellItem(string.Empty, isTitleConvertLineSpace: true);
            cellItem1.BorderPos = DataGridBorderPos.None;
            headerRow[col] = cellItem1;
            // With three labels and no clamping, the spacer sits at column 5 (1 header column + 3
            // labels + 1 total column). The caller gets this position through the out parameter.
            emptyColumnIndex = col;
            col++;

            // A reference to this cell is kept in footerItem so that its text can be set after the
            // loop, once the grand total is known.
            var cellItem4 = new DataGridCellItem("", isTitleConvertLineSpace: false);
            cellItem4.BorderPos = DataGridBorderPos.LeftRightTop;
            var footerItem = cellItem4;
            headerRow[col] = cellItem4;
            col++;

            dataTable.Rows.Add(headerRow);

            //Row取得
            DoubleImmutableMapWrapper mapWrapper = resultMlt.GetRecallMap();
            // One core string wrapper is created once and reused for every recall and precision
            // lookup.
            CoreStringWrapper xStrWrapper = (CoreStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(CoreStringWrapper));

            double dTotal = 0;
            for (i = 0; i < labelCount; i++)
            {
                string strLabel = sortLabels[i].Object.ToString();

                col = 0;
                DataRow row = dataTable.NewRow();
                DataGridCellItem cellItem2 = new DataGridCellItem(strLabel, isTitleConvertLineSpace: true);
                cellItem2.BorderPos = DataGridBorderPos.LeftRightBottom;
                row[col] = cellItem2;
                col++;

                double dRowTotal = 0;
                for (j = 0; j < labelCount; j++)
                {
                    // Both matrix indices map back through Index. With the [cat(1), dog(0)]
                    // example, sorted cell (0,0) reads matrix(1,1).
                    double dValue = matrixWrapper.GetAt(sortLabels[i].Index, sortLabels[j].Index);
                    dRowTotal += dValue;

                    DataGridCellItem cellItem3;
                    cellItem3 = new DataGridCellItem(ValueUtility.ToString(dValue), isTitleConvertLineSpace: true);
                    cellItem3.BorderPos = (DataGridBorderPos.RightBottom);
                    cellItem3.FontSize = (DataGridCellFontSize.MLarge);
                    // Diagonal cells, where the row label and the column label match, are shown in
                    // bold with the positive color.
                    if (i == j)
                    {
                        cellItem3.Background = DataGridCellColor.Default;
                        cellItem3.IsBold = (true);
                        cellItem3.Foreground = DataGridCellColor.Positive;
                    }
                    row[col] = cellItem3;
                    col++;
                }

                // If the recall lookup for this label fails, the error code is logged and 0 is
                // shown instead of stopping the table.
                double dMapValue = 0;
                try
                {
                    xStrWrapper.SetStr(strLabel);
                    dMapValue = mapWrapper.GetValue(xStrWrapper);
                }
                catch (SodaCoreException ex)
                {
                    Logger.Error(string.Format("[Error] GetConfusionMatrix DataError ErrorCode = {0}", ex.ErrorCode));
                    dMapValue = 0;
                }
                cellItem2 = new DataGridCellItem(ValueUtility.ToString(dMapValue, "{0:0.0000}"), isTitleConvertLineSpace: true);
                cellItem2.BorderPos = DataGridBorderPos.RightBottom;
                cellItem2.Foreground = DataGridCellColor.Positive;
                cellItem2.IsBold = true;
                row[col] = cellItem2;
                col++;
                // The second increment skips the blank spacer column, so the row total lands in
                // the last column.
                col++;

                cellItem2 = new DataGridCellItem(dRowTotal.ToString(), isTitleConvertLineSpace: true);
                // Only the last data row gets a bottom border, which closes the box of row totals
                // under the header cell.
                cellItem2.BorderPos = (i + 1 == labelCount ? DataGridBorderPos.LeftRightBottom : DataGridBorderPos.LeftRight);
                row[col] = cellItem2;

                dataTable.Rows.Add(row);

                // dTotal sums only the cells inside the clamped labelCount square.
                dTotal += dRowTotal;
            }

            //Footer作成
            col = 0;
            DataRow footerRow = dataTable.NewRow();
            DataGridCellItem cellItem5;
            cellItem5 = new DataGridCellItem(Resources.IDS_EvaluationResult_Mlt_RealNumber_Total, isTitleConvertLineSpace: true);
            cellItem5.BorderPos = DataGridBorderPos.LeftRightBottom;
            cellItem5.Foreground = DataGridCellColor.Positive;
            cellItem5.IsBold = true;
            footerRow[col] = cellItem5;
            col++;
            // The footer row holds each label's precision, looked up by label text in the same
            // sorted column order as the header.
            DoubleImmutableMapWrapper precisionMapWrapper = resultMlt.GetPrecisionMap();
            for (i = 0; i < labelCount; i++)
            {
                double dMapValue = 0;
                try
                {
                    xStrWrapper.SetStr(sortLabels[i].Object.ToString());
                    dMapValue = precisionMapWrapper.GetValue(xStrWrapper);
                }
                catch (SodaCoreException ex)
                {
                    Logger.Error(string.Format("[Error] GetConfusionMatrix FotterError ErrorCode = {0}", ex.ErrorCode));
                    dMapValue = 0;
                }

                cellItem5 = new DataGridCellItem(ValueUtility.ToString(dMapValue, "{0:0.0000}"), isTitleConvertLineSpace: true);
                cellItem5.BorderPos = DataGridBorderPos.RightBottom;
                cellItem5.Foreground = DataGridCellColor.Positive;
                cellItem5.IsBold = true;
                footerRow[col] = cellItem5;
                col++;
            }
            // This blank cell sits under the recall column; the spacer and last columns of the
            // footer row are left unset.
            cellItem5 = new DataGridCellItem(string.Empty, isTitleConvertLineSpace: true);
            cellItem5.BorderPos = DataGridBorderPos.RightBottom;
            footerRow[col] = cellItem5;
            col++;

            // Setting Text on footerItem changes the cell already stored in the header row,
            // because the row holds that same object.
            footerItem.Text = string.Format(Resources.IDS_EvaluationResult_Mlt_TotalRow, dTotal.ToString());

            dataTable.Rows.Add(footerRow);

            // AcceptChanges marks every added row as unchanged before the table is returned.
            dataTable.AcceptChanges();

            return dataTable;
        }

        /// <summary>
        /// 予測評価結果を取得します。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        /// <returns></returns>
        public ModelEvaluationResultMultiClassifyWrapper GetModelEvaluationResult(Training tm)
        {
            ModelEvaluationResultMultiClassifyWrapper res = null;

            // The result is null when tm or its Core is null; callers such as GetConfusionMatrix
            // check for that.
            if (tm != null && tm.Core != null)
            {
                res = (ModelEvaluationResultMultiClassifyWrapper)tm.Core.ModelEvaluationResultMultiClassify;
            }

            return res;
        }

        /// <summary>
        /// 混同行列をCSVでエクスポートします。
        /// </summary>
        /// <param name="tm">トレーニングオブジェクト</param>
        public bool ExportConfusionMatrix(Training tm, string path)
        {
            // Any exception, including a failed lookup or a failed export, is logged with its
            // message and reported as false instead of being thrown.
            bool res = true;
            try
            {
                ModelEvaluationResultMultiClassifyWrapper resultMlt = GetModelEvaluationResult(tm);
                var modelType = resultMlt.GetModelType();

                // The target path is passed to the core's export call inside a path wrapper
                // created by the core's class factory.
                var pathWrapper = (PathStringWrapper)tm.Core.ClassFactory.CreateObject(typeof(PathStringWrapper));
                pathWrapper.SetStr(path);

                tm.Core.DataAnalyzerProject.ExportConfusionMatrix(resultMlt, OutputFileFormat.CSV, pathWrapper);
            }
            catch (Exception ex)
            {
                string exMessage = ex.Message ?? string.Empty;
                Logger.Error(string.Format("[Error] ExportConfusionMatrix ErrorMessage = '{0}'", exMessage));
                res = false;
            }

            return res;
        }

        /// <summary>
        /// SortObject holds a label (Object) together with its original index in the core matrix
        /// (Index), so sorting by label does not lose the matrix position.
        /// </summary>
        class SortObject
        {
            public int Index { get; set; }
            public object Object { get; set; }
        }
    }
}
