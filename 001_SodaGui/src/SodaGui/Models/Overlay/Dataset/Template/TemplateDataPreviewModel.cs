/*
 * Reads the current step's preview for the data preview screen into a dictionary that maps each
 * column name to its values. The values are read row by row and stored column by column. Any core
 * exception is logged, and the result collected so far is returned, usually empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;

using SodaGui.Constants;
using SodaGui.Utility;
using SodaCoreWrapper;

namespace SodaGui.Models.Overlay.Dataset.Template
{
    /// <summary>
    /// Dataset作成_Preview画面（TemplateDataPreviewViewModel）の処理
    /// </summary>
	public class TemplateDataPreviewModel
	{
		public TemplateDataPreviewModel()
		{
        }

        /// <summary>
        /// 現在のステップのプレビューデータを取得する
        /// </summary>
        public Dictionary<string, string[]> GetCurrentColumnList(WzpDataPreviewWrapper wrapper)
        {
            // Headers and per-column lists are sized from the scanner's header count, so each
            // column array ends with one entry per row read.
            string[] colHeader = null;
            Dictionary<string, string[]> resultDic = new Dictionary<string, string[]>();
            try
            {
                var columnlist = wrapper.GetStepCurrentColumnList();
                using (RowScannerWrapper rowScan = wrapper.GetStepCurrentPreviewScanner())
                {
                    // The scanner is limited to the step's current columns and to
                    // CommonConstants.DatasetPreviewRawCount rows.
                    rowScan.SetColumnFilterWithColumnList(columnlist);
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
                        // A null row ends the scan.
                        RowWrapper row = rowScan.GetNextRow();
                        if (row == null)
                            break;
                        for (int columnIndex = 0; columnIndex < previewData.Length; columnIndex++)
                        {
                            // For example, with three headers and a row of two values, the third
                            // column gets an empty string for that row.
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

                    var resultData = new string[previewData.Length][];
                    for (int columnIndex = 0; columnIndex < previewData.Length; columnIndex++)
                    {
                        resultData[columnIndex] = previewData[columnIndex].ToArray();
                    }

                    for (int headerIndex = 0; headerIndex < colHeader.Length; headerIndex++)
                    {
                        // The indexer overwrites earlier entries, so a repeated header name keeps
                        // the later column's values.
                        resultDic[colHeader[headerIndex]] = resultData[headerIndex];
                    }
                }
            }
            catch (Exception e)
            {
                // The dictionary is filled only after all rows are read, so an error during the
                // scan returns it empty.
                var errMsg = e.Message ?? string.Empty;
                Logger.Error($"[Error] GetCurrentColumnList ErrorMessage = '{errMsg}'");
            }
            return resultDic;
        }
    }
}
