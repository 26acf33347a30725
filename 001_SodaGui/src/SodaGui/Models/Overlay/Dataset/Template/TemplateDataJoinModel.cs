/*
 * Serves the external data join screen. It reads a preview of the join step's input columns into a
 * dictionary keyed by column name and lists the candidate column names. It also passes the chosen
 * join column back to the core. Each method logs core exceptions and returns an empty result or
 * false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

using SodaGui.Constants;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaCoreWrapper;

namespace SodaGui.Models.Overlay.Dataset.Template
{
    /// <summary>
    /// Dataset作成_ExternalData結合画面（TemplateDataJoinViewModel）の処理
    /// </summary>
	public class TemplateDataJoinModel
	{
		public TemplateDataJoinModel()
		{
		}

        /// <summary>
        /// 入力カラムのプレビューデータを取得する
        /// </summary>
        public Dictionary<string, string[]> GetCurrentColumnList(SodaCoreWrapper.WzpDataJoinWrapper wrapper)
        {
            // Unlike the preview screen, this reads the step's input columns through the input
            // preview scanner.
            string[] colHeader = null;
            Dictionary<string, string[]> resultDic = new Dictionary<string, string[]>();
            try
            {
                var columnlist = wrapper.GetStepInputColumnList();
                using (var rowScan = wrapper.GetStepInputPreviewScanner())
                {
                    var col = columnlist.GetAt(0);
                    rowScan.SetColumnFilterWithColumnList(columnlist);
                    // At most CommonConstants.DatasetPreviewRawCount rows are read.
                    rowScan.SetReadLimit(CommonConstants.DatasetPreviewRawCount);
                    List<string>[] previewData;
                    CoreStringListWrapper headers = rowScan.GetHeaderInfo();
                    var headerSize = headers.GetSize();
                    colHeader = new string[headerSize];
                    previewData = new List<string>[headerSize];
                    for (int i = 0; i < headerSize; ++i)
                    {
                        colHeader[i] = headers.GetAt(i).GetStr();
                        previewData[i] = new List<string>();
                    }

                    int rowidx = 0;
                    while (true)
                    {
                        rowScan.GetCurrentRowCount();
                        RowWrapper row = rowScan.GetNextRow();
                        if (row == null)
                            break;
                        // Columns missing from a short row are padded with empty strings, so every
                        // column array has one entry per row read.
                        for (int columnIndex = 0; columnIndex < previewData.Length; columnIndex++)
                        {
                            if (columnIndex < row.GetColumnCount())
                            {
                                var val = row.GetColumnValue(columnIndex).GetStr();
                                previewData[columnIndex].Add(val);
                            }
                            else
                            {
                                previewData[columnIndex].Add(string.Empty);
                            }                                
                        }
                        rowidx++;
                    }

                    // The per-column lists become arrays in header order, then are keyed by header
                    // name.
                    var resultData = new string[previewData.Length][];
                    for (int columnIndex = 0; columnIndex < previewData.Length; columnIndex++)
                    {
                        resultData[columnIndex] = previewData[columnIndex].ToArray();
                    }

                    for (int headerIndex = 0; headerIndex < colHeader.Length; headerIndex++)
                    {
                        // Duplicate header names overwrite earlier entries, keeping the later
                        // column.
                        resultDic[colHeader[headerIndex]] = resultData[headerIndex];
                    }
                }
            }
            catch (Exception e)
            {
                // A failure leaves the dictionary as it was at that point, usually empty, because
                // it is filled only after all rows are read.
                var errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] GetCurrentColumnList ErrorMessage = '{errMsg}'");
            }

            return resultDic;
        }

        /// <summary>
        /// カラム名一覧取得
        /// </summary>
        public List<string> GetCandidateColumnList(WzpDataJoinWrapper wrapper)
        {
            List<string> columnNameList = new List<string>();
            try
            {
                // Candidate names come straight from the core; on failure the empty list created
                // above is returned.
                var columnlist = wrapper.GetCandidateColumnNameList().ToStringList();
                columnNameList = columnlist;
            }
            catch (Exception e)
            {
                var errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] GetCandidateColumnList ErrorMessage = '{errMsg}'");
            }
            return columnNameList;
        }


        /// <summary>
        /// 対象行をセットする
        /// </summary>
        public bool SetSelectedColumn(WzpDataJoinWrapper wrapper, string targetName)
        {
            bool isSuccess = true;
            try
            {
                List<string> list = new List<string>();
                // Only one column is sent, wrapped in a one-element list.
                list.Add(targetName);
                wrapper.SetSelectedColumns(CoreStringListWrapper.FromStringList(list));
            }
            catch (Exception e)
            {
                var errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] SetSelectedColumn ErrorMessage = '{errMsg}'");
                // False is returned only when the core call throws.
                isSuccess = false;
            }
            return isSuccess;
        }
    }
}
