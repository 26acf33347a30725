/*
 * Serves the target column selection screen of dataset creation. ReadRawData scans a file into
 * column names and column-major values, optionally masking cells of one column.
 * GetDatasetColumnCollection pairs the core's input columns with those values and enables only
 * candidate columns. The SetSelectedColumn overloads send the chosen target, optionally preceded
 * by added columns, to the core. GetColumnType returns the page's selection type, falling back to
 * Normal on error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Linq;

using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaCoreWrapper;

namespace SodaGui.Models.Overlay.Dataset
{
    /// <summary>
    /// Dataset作成画面の 対象行選択（TemplateSelectTargetViewModel）の処理をまとめたクラス
    /// </summary>
	public class TemplateSelectTargetModel
	{
        /// <summary>
        /// ファクトリクラスを初期化
        /// </summary>
		public TemplateSelectTargetModel()
		{
            // The factory creates the path, scanner and string wrappers that ReadRawData uses.
            ClassFactory = new SodaClassFactoryWrapper() as SodaClassFactoryWrapper;
        }
        public SodaClassFactoryWrapper ClassFactory
        {
            get; private set;
        }

        /// <summary>
        /// パス指定ファイルから対象行選択画面の表示データを読み込む
        /// </summary>
        public void ReadRawData(string filePath, int maxRowCount, out string[] columnNames, out string[][] rawData,
                            string maskColName = null, string maskCellValue = null)
        {
            // The nested using blocks dispose all four core wrappers when reading ends, including
            // when an exception leaves early.
            using (var pathWrap = ClassFactory.CreateObject(typeof(PathStringWrapper)) as PathStringWrapper) {
                using (var scanner = ClassFactory.CreateObject(typeof(RowScannerWrapper)) as RowScannerWrapper) {
                    using (var maskColWrap = ClassFactory.CreateObject(typeof(CoreStringWrapper)) as CoreStringWrapper) {
                        using (var maskCellWrap = ClassFactory.CreateObject(typeof(CoreStringWrapper)) as CoreStringWrapper) {
                            
                            pathWrap.SetStr(filePath);
                            // A file that cannot be opened raises an exception; this method does
                            // not catch it.
                            if (!scanner.Open(pathWrap)) {
                                throw new Exception("Failed RowScannerWrapper Open");
                            }
                            // At most maxRowCount rows are read.
                            scanner.SetReadLimit(maxRowCount);
                            // Masking is registered only when both the column name and the cell
                            // value are given; passing just one is ignored.
                            if (maskColName != null && maskCellValue != null) {
                                maskColWrap.SetStr(maskColName);
                                maskCellWrap.SetStr(maskCellValue);
                                scanner.RegisterMaskingByColumnName(maskColWrap, maskCellWrap);
                            }
                            List<string>[] rawDataList;
                            CoreStringListWrapper headers = scanner.GetHeaderInfo();
                            var headerSize = headers.GetSize();
                            columnNames = new string[headerSize];
                            rawDataList = new List<string>[headerSize];
                            for (int i = 0; i < headerSize; ++i)
                            {
                                columnNames[i] = headers.GetAt(i).GetStr();
                                rawDataList[i] = new List<string>();
                            }

                            int rowCount = 0;
                       
                            while (true)
                            {
                                RowWrapper row = scanner.GetNextRow();
                                if (row == null)
                                    break;                                
                                // Rows shorter than the header are padded with empty strings, so
                                // every column ends up with one value per row read.
                                for (int columnIndex = 0; columnIndex < rawDataList.Length; columnIndex++)
                                {
                                    if (columnIndex < row.GetColumnCount())
                                    {
                                        var val = row.GetColumnValue(columnIndex).GetStr();
                                        rawDataList[columnIndex].Add(val);
                                    }
                                    else
                                    {
                                        rawDataList[columnIndex].Add(string.Empty);
                                    }
                                }
                                rowCount++;
                            }
                            // rawData is column-major: rawData[c][r] is row r of column c,
                            // matching columnNames[c].
                            rawData = new string[rawDataList.Length][];
                            for (int columnIndex = 0; columnIndex < rawDataList.Length; columnIndex++)
                            {
                                rawData[columnIndex] = rawDataList[columnIndex].ToArray();
                            }
						}
					}
				}
			}                            
        }

        /// <summary>
        /// Wrapperから、対象行選択画面の表示データを取得
        /// </summary>
        public ObservableCollection<DispColumnItem> GetDatasetColumnCollection(WzpColumnSelectWrapper colWrap, Dictionary<string, string[]> rawdic)
        {
            // Builds one item per step input column, in core order, using that column's values
            // from rawdic. A column is enabled only when its id appears among the candidate ids.
            // For example, inputs with ids 1, 2 and 3 and candidates 2 and 3 give items disabled,
            // enabled, enabled.
            ObservableCollection<DispColumnItem> itemsCollection = new ObservableCollection<DispColumnItem>();
            List<ColumnWrapper> inputColumn = colWrap.GetStepInputColumnList().ToList();
            List<ColumnWrapper> candColumn = colWrap.GetCandidateColumnList().ToList();
            List<int> candColumnIdList = new List<int>();
            candColumn.ForEach(col =>
            {
                candColumnIdList.Add(col.GetColumnId());
            });

            for (int i = 0; i < inputColumn.Count; i++)
            {
                ColumnWrapper colwrapper = inputColumn[i];
                
                string name = colwrapper.GetColumnName().ToString();
                // The name must be a key in rawdic; a missing name throws, and this method does
                // not catch it.
                string[] rawdata = rawdic[name];
                bool isEnabled = candColumnIdList.Contains(colwrapper.GetColumnId());
                DispColumnItem dispItem = new DispColumnItem(name, false, isEnabled, rawdata);
                itemsCollection.Add(dispItem);
            }
            return itemsCollection;
        }

        /// <summary>
        /// 対象行をセットする
        /// </summary>
        public bool SetSelectedColumn(WzpColumnSelectWrapper colWrap, string selectedTarget)
        {
            // True only when the core call returns without throwing; failures are logged.
            bool isSucceeded = false;
            try
            {
                List<string> targetList = new List<string>();
                targetList.Add(selectedTarget);
                colWrap.SetSelectedColumns(CoreStringListWrapper.FromStringList(targetList));
                isSucceeded = true;
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] TemplateSelectTargetModel SetSelectedColumn Error='{e.Message}'");
            }
            return isSucceeded;
        }

        /// <summary>
        /// 追加ファイルがある場合の対象行選択で使用する
        /// </summary>
        public bool SetSelectedColumn(WzpColumnSelectWrapper colWrap, List<string> addedColumnNameList, string selectedTarget)
        {
            bool isSucceeded = false;
            try
            {
                List<string> targetList = new List<string>();
                // The added column names go first, in list order, and the selected target is
                // appended last.
                addedColumnNameList.ForEach(name =>
                {
                    targetList.Add(name);
                });
                targetList.Add(selectedTarget);
                colWrap.SetSelectedColumns(CoreStringListWrapper.FromStringList(targetList));
                isSucceeded = true;
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] TemplateSelectTargetModel SetSelectedColumn Error='{e.Message}'");
            }
            return isSucceeded;
        }

        /// <summary>
        /// 単一・複数ID取得
        /// </summary>
        public WzdColumnSelectPageTypeIDs GetColumnType(WzpColumnSelectWrapper colWrap)
        {
			// Normal is kept when the core call fails.
			WzdColumnSelectPageTypeIDs typeId = WzdColumnSelectPageTypeIDs.Normal;
			
			try
            {
                typeId = colWrap.GetSelectTypeID();
            }
            catch (Exception e)
            {
                Logger.Error($"[Error] TemplateSelectTargetModel GetColumnType Error='{e.Message}'");
            }
            return typeId;
        }
	}
}
