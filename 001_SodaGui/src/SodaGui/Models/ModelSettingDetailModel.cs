/*
 * Builds data for the model setting screen: a data-file info line, combo items for used date
 * columns, target-value distributions for binary, multiclass and numerical targets, correlation
 * recalculation, and a check that the dataset fits the chosen settings. The distribution methods
 * share one pattern: read the column's value-count map, total the counts, merge them by key into a
 * dictionary, sort by key, and show each key's share as count/total*100. Private helpers measure
 * file size, format it with a unit, choose a default binary value from resource pairs, and build
 * the list of used columns with the types picked in the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Linq.Expressions;
using System.Collections.ObjectModel;

using SodaCoreWrapper;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;

namespace SodaGui.Models
{
    public class ModelSettingDetailModel
    {
        public ModelSettingDetailModel()
        {
        }

        /// <summary>
        /// Example: 1536 bytes, 1234 columns and 5 rows give "1.5KB", "1,234" and "5", which are
        /// placed into the resource format string.
        /// </summary>
        public string GetDataFileInfo(long fileSize, int columnSize, int rowSize)
        {
            string fileSizeInfo = GetFileSizeWithUnit(fileSize);
            string colsizeInfo = string.Format("{0:#,0}", columnSize);
            string rowsizeInfo = string.Format("{0:#,0}", rowSize);

            return string.Format(Properties.Resources.IDS_ModelSetting_FileInfoFormat, fileSizeInfo, colsizeInfo, rowsizeInfo);
        }

		/// <summary>
		/// 予測対象取得
		/// </summary>
		/// <param name="tm"></param>
		/// <returns></returns>
        public ObservableCollection<ComboBoxItemContext> GetTimelineTargets(Training tm)
        {
            // Only used columns of Date type are included; each item's index is its position among
            // the added items, not in TrainingDatas.
            ObservableCollection<ComboBoxItemContext> retCol = new ObservableCollection<ComboBoxItemContext>();

            for (int i = 0; i < tm.TrainingDatas.Count; i++)
            {
                if ((tm.TrainingDatas[i].DataType == TrainingDataType.Date) && tm.TrainingDatas[i].IsUsed)
                {
                    retCol.Add(new ComboBoxItemContext(tm.TrainingDatas[i].Name, retCol.Count, false));
                }
            }

            return retCol;
        }

		/// <summary>
		/// 予測対象取得
		/// </summary>
		/// <param name="insight"></param>
		/// <returns></returns>
        public ObservableCollection<ComboBoxItemContext> GetTimelineTargets(DataInsight insight)
        {
            // Same selection as the Training overload, but over the insight's data list.
            ObservableCollection<ComboBoxItemContext> retCol = new ObservableCollection<ComboBoxItemContext>();

            for (int i = 0; i < insight.TrainingDatas.Count; i++)
            {
                if ((insight.TrainingDatas[i].DataType == TrainingDataType.Date) && insight.TrainingDatas[i].IsUsed)
                {
                    retCol.Add(new ComboBoxItemContext(insight.TrainingDatas[i].Name, retCol.Count, false));
                }
            }

            return retCol;
        }

		/// <summary>
		/// 予測対象の関連度を算出
		/// </summary>
		/// <param name="insight"></param>
		/// <param name="corRelationCalcWrap"></param>
		/// <param name="targetColumn"></param>
		/// <param name="isColumnTypeChange"></param>
		public void CalcCorRelation(DataInsight insight, CorrelationCalcCtxWrapper corRelationCalcWrap, ColumnWrapper targetColumn, bool isColumnTypeChange)
        {
            try
            {
                DataAnalyzerProjectWrapper dataAnalyzerProject = insight.CoreIns.DataAnalyzerProject;
                // When the target's type was changed in the UI, the column list is reloaded from
                // the data file first, so the correlation is computed with the new type. Scores
                // are then calculated and committed into the same OrgColumnList, and that order
                // matters. Errors are logged and swallowed.
                if (isColumnTypeChange)
                {
                    // UIで設定した予測対象データ型を反映訓練の為、再取得。
                    dataAnalyzerProject.UpdateColumnListWithDataFile(PathStringWrapper.FromString(insight.TrainingDataPath), insight.OrgColumnList);
                }
                corRelationCalcWrap.CalucCorrelationScore(targetColumn, insight.OrgColumnList);
                corRelationCalcWrap.CommitUpdatedScore(insight.OrgColumnList);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] CalcCorRelation ErrorMessage = {0}", e.Message));
            }
        }

		/// <summary>
		/// 予測値の取得(BinaryClassification)
		/// </summary>
		/// <param name="td"></param>
		/// <param name="logText"></param>
		/// <returns></returns>
        public ObservableCollection<RadioButtonItem> GetPredictionValueBinary(TrainingData td, out string logText)
        {
            ObservableCollection<RadioButtonItem> retCol = new ObservableCollection<RadioButtonItem>();
            string createLogText = string.Empty;

            int index, cnt;
            // Counts are read as strings and parsed with double.Parse before they are totalled.
            ValueCountMapWrapper valueCntMap = td.Column.GetStatistics().GetValCntMap();

            CoreStringListWrapper keyList = valueCntMap.GetKeyList();
            double sumCount = 0;
            //相互排他の項目の数量を合計した値の配列
            Dictionary<string, double> exclusiveMap = new Dictionary<string, double>();
            for(index = 0, cnt = keyList.GetSize(); index < cnt; ++index)
            {
                CoreStringWrapper coreKey = keyList.GetAt(index);
                string key = coreKey.GetStr();
                double tmpCnt = double.Parse(valueCntMap.GetValue(coreKey).ToString());
                sumCount += tmpCnt;

                // If the key list holds the same key string more than once, those counts are
                // summed under one dictionary entry.
                if (exclusiveMap.ContainsKey(key)) //正規化する前の項目(High, HIghなど)に対して数量合計を行ないHighという値にする
                {
                    exclusiveMap[key] += tmpCnt;
                }
                else //正規化する前の項目(High, HIghなど)と完全一致の項目がなければそのまま挿入
                {
                    exclusiveMap.Add(key, tmpCnt);
                }
            }

            //予測値の一覧表示選択用ラジオボタンを作成
            bool isInitor = false;
            // Keys are sorted ascending with the default comparer. binPair is the first and last
            // key, which for two keys is both values; with a single key both parts are the same
            // key.
            var orderby = exclusiveMap.OrderBy(s => s.Key);
            Tuple<string, string> binPair = Tuple.Create(orderby.FirstOrDefault().Key, orderby.LastOrDefault().Key);

            //入力値を"一つ目の項目, 2行目の文字"の二次元配列のTupleにして、既定値を検索し、対象項目の止をデフォルトで選択設定する
            string selectedValue = CreateDefaultSelectValue(binPair);
            int targetCount = 0;
            foreach (var keyCount in orderby)
            {
                string key = keyCount.Key;
                double tmpCnt = keyCount.Value;
                bool tmpIsChecked = false;
                // Only the first key that matches the default, ignoring case, is checked.
                if (key.Equals(selectedValue, StringComparison.OrdinalIgnoreCase) && !isInitor)
                {
                    tmpIsChecked = true;
                    isInitor = true;
                }
                // Share as a percentage: counts No=30 and Yes=70 give a total of 100, so the
                // shares are 30 and 70. Each is formatted by PredaValueToString, and the log text
                // joins them in key order with "-".
                string tmpPctVal = ValueUtility.PredaValueToString(((double)tmpCnt / (double)sumCount) * 100);
                if(targetCount == 0)
                {
                    createLogText += string.Format("{0}", tmpPctVal);
                }
                else
                {
                    createLogText += string.Format("-{0}", tmpPctVal);
                }
                retCol.Add(new RadioButtonItem(tmpIsChecked, string.Format("{0}: {1}%", key, tmpPctVal), key));
                targetCount++;
            }

            // When no default value matched, the first item (the lowest key) is checked, so a
            // non-empty list always has one selection.
            if(!isInitor && retCol.Count > 0)
            {
                retCol[0].IsChecked = true;
            }

            logText = createLogText;
            return retCol;
        }

		/// <summary>
		/// 予測値を取得モデル更新用に項目を取得
		/// </summary>
		/// <param name="td"></param>
		/// <param name="targetValueStr"></param>
		/// <param name="logText"></param>
		/// <returns></returns>
		public ObservableCollection<string> GetPredictionValueBinMopdelUpdate(TrainingData td, string targetValueStr, out string logText)
        {
            ObservableCollection<string> retCol = new ObservableCollection<string>();
            logText = string.Empty;

            // A null TrainingData returns an empty collection with empty log text.
            if (td == null)
                return retCol;

            int index, cnt;
            ValueCountMapWrapper valueCntMap = td.Column.GetStatistics().GetValCntMap();

            CoreStringListWrapper keyList = valueCntMap.GetKeyList();
            double sumCount = 0;
            Dictionary<string, double> exclusiveMap = new Dictionary<string, double>();
            for (index = 0, cnt = keyList.GetSize(); index < cnt; ++index)
            {
                CoreStringWrapper coreKey = keyList.GetAt(index);
                string key = coreKey.GetStr();
                double tmpCnt = double.Parse(valueCntMap.GetValue(coreKey).ToString());
                sumCount += tmpCnt;

                if (exclusiveMap.ContainsKey(key)) //正規化する前の項目(High, HIghなど)に対して数量合計を行ないHighという値にする
                {
                    exclusiveMap[key] += tmpCnt;
                }
                else //正規化する前の項目(High, HIghなど)と完全一致の項目がなければそのまま挿入
                {
                    exclusiveMap.Add(key, tmpCnt);
                }
            }

            double targetCount = 0;
            // TryGetValue leaves 0 when the target value is not among the keys, so the single item
            // shows 0%. For a target of 70 out of 100 the item reads as the target name followed
            // by the formatted 70%.
            exclusiveMap.TryGetValue(targetValueStr, out targetCount);
            string tmpPctVal = ValueUtility.PredaValueToString(((double)targetCount / (double)sumCount) * 100);
                retCol.Add(string.Format("{0}: {1}%", targetValueStr, tmpPctVal));

            logText = string.Empty;
            return retCol;
        }


		/// <summary>
		/// 予測値の取得(MultiClassification)
		/// </summary>
		/// <param name="td"></param>
		/// <param name="logText"></param>
		/// <returns></returns>
		public ObservableCollection<string> GetPredictionValueMulti(TrainingData td, out string logText)
        {
            string createLogText = string.Empty;
            int index, cnt;
            ObservableCollection<string> retCol = new ObservableCollection<string>();
            ValueCountMapWrapper valueCntMap = td.Column.GetStatistics().GetValCntMap();

            CoreStringListWrapper keyList = valueCntMap.GetKeyList();
            double sumCount = 0;
            Dictionary<string, double> exclusiveMap = new Dictionary<string, double>();
            //相互排他の項目の数量を合計した値の配列
            for (index = 0, cnt = keyList.GetSize(); index < cnt; ++index)
            {
                CoreStringWrapper coreKey = keyList.GetAt(index);
                string key = coreKey.GetStr();
                double tmpCnt = double.Parse(valueCntMap.GetValue(coreKey).ToString());
                sumCount += tmpCnt;

                if (exclusiveMap.ContainsKey(key)) //正規化する前の項目(High, HIghなど)に対して数量合計を行ないHighという値にする
                {
                    exclusiveMap[key] += tmpCnt;
                }
                else //正規化する前の項目(High, HIghなど)と完全一致の項目がなければそのまま挿入
                {
                    exclusiveMap.Add(key, tmpCnt);
                }
            }

            // Classes are listed in key order. For A=10, B=20 and C=70 the items are "A: 10%", "B:
            // 20%" and "C: 70%" after formatting, and the log joins the three shares with "-".
            var exclusiveMapOrderby = exclusiveMap.OrderBy(s => s.Key);
            index = 0;
            foreach (var keyCount in exclusiveMapOrderby)
            {
                string key = keyCount.Key;
                string tmpPctVal = ValueUtility.PredaValueToString(((double)keyCount.Value / (double)sumCount) * 100);
                if(index == 0)
                {
                    createLogText += string.Format("{0}", tmpPctVal);
                }
                else
                {
                    createLogText += string.Format("-{0}", tmpPctVal);
                }
                retCol.Add(string.Format("{0}: {1}%", key, tmpPctVal));
                index++;
            }
            logText = createLogText;

            return retCol;
        }



		/// <summary>
		/// 予測値の取得(高精度値型予測)
		/// </summary>
		/// <param name="td"></param>
		/// <returns></returns>
        public ObservableCollection<string> GetPredictionValueNumerical(TrainingData td)
        {
            // If the data, its column or its statistics are missing, the values stay empty, but
            // all four lines are still produced in the order max, min, mean, median.
            ObservableCollection<string> retCol = new ObservableCollection<string>();

            ColumnWrapper column = null;
            ColumnStatisticsWrapper statistics = null;

            if (td != null)
            {
                column = td.Column;
            }
            if (column != null)
            {
                statistics = column.GetStatistics();
            }

            string max = string.Empty;
            string min = string.Empty;
            string mean = string.Empty;
            string median = string.Empty;

            if (statistics != null)
            {
                
                max = ValueUtility.PredaValueToString(statistics.GetMaxValue());
                min = ValueUtility.PredaValueToString(statistics.GetMinValue());
                mean = ValueUtility.PredaValueToString(statistics.GetMean());
                median = ValueUtility.PredaValueToString(statistics.GetMedian());
            }
            retCol.Add(string.Format("{0}: {1}", Properties.Resources.IDS_ModelSetting_PredictionValue_Max, max));
            retCol.Add(string.Format("{0}: {1}", Properties.Resources.IDS_ModelSetting_PredictionValue_Min, min));
            retCol.Add(string.Format("{0}: {1}", Properties.Resources.IDS_ModelSetting_PredictionValue_Avg, mean));
            retCol.Add(string.Format("{0}: {1}", Properties.Resources.IDS_ModelSetting_PredictionValue_Median, median));

            return retCol;
        }

        /// <summary>
        /// データセットが指定されたモデル設定で訓練可能かを確認する
        /// </summary>
        /// <param name="tm"></param>
        /// <param name="invalidColumnList"></param>
        /// <returns></returns>
        public bool IsDatasetValidModelSetting(Training tm, out ColumnListWrapper invalidColumnList)
        {
            // Returns false and leaves invalidColumnList null when the base dataset has no process
            // content.
            bool ret = false;
            invalidColumnList = null;

            if (tm.BaseDataset.ProcessContentWrap != null)
            {
                ProcessContentWrapper content = tm.BaseDataset.ProcessContentWrap;
                CoreStringWrapper ctxTarget = CoreStringWrapper.FromString(tm.PredictionTargetName);
                // Building this list changes the column types of the used TrainingDatas in place,
                // before the validity check runs.
                ColumnListWrapper ctxDependent = CreateUsedColumnList(tm);

                ColumnListWrapper tmpColumnList = null;
                ret = content.IsValidModelSetting(ctxTarget, ctxDependent, out tmpColumnList);
                invalidColumnList = tmpColumnList;
            }
            return ret;
        }

        /// <summary>
        /// Same steps as the DataInsight overload, but uses the training's data path and
        /// OrgColumnList.
        /// </summary>
        public void CalcCorRelation(Training tm, CorrelationCalcCtxWrapper corRelationCalcWrap, ColumnWrapper targetColumn, bool isColumnTypeChange)
        {
            try
            {
                DataAnalyzerProjectWrapper dataAnalyzerProject = tm.Core.DataAnalyzerProject;
                if (isColumnTypeChange)
                {
                    // UIで設定した予測対象データ型を反映訓練の為、再取得。
                    dataAnalyzerProject.UpdateColumnListWithDataFile(PathStringWrapper.FromString(tm.TrainingDataPath), tm.OrgColumnList);
                }
                corRelationCalcWrap.CalucCorrelationScore(targetColumn, tm.OrgColumnList);
                corRelationCalcWrap.CommitUpdatedScore(tm.OrgColumnList);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] CalcCorRelation ErrorMessage = {0}", e.Message));
            }
        }


		/// <summary>
		/// データファイルの情報を取得
		/// </summary>
		/// <param name="tm"></param>
		/// <param name="fileSize"></param>
		/// <param name="columnSize"></param>
		/// <param name="rowSize"></param>
		/// <returns></returns>
		private bool GetDataFileInfo(Training tm, out long fileSize, out int columnSize, out int rowSize)
        {
            // The column count is the number of TrainingDatas, and the row count is the total from
            // the first column's statistics. The method returns false for a null training or
            // missing statistics, and after a logged SodaCoreException. Other exceptions, such as
            // those from reading the file, propagate.
            bool result = true;
            fileSize = 0;
            columnSize = 0;
            rowSize = 0;

            try
            {
                if (tm == null)
                    return false;

                columnSize = tm.TrainingDatas.Count;
                if(columnSize > 0)
                {
                    ColumnStatisticsWrapper statistics = null;

                    if (tm.TrainingDatas[0].Column != null)
                    {
                        statistics = tm.TrainingDatas[0].Column.GetStatistics();
                    }
                    if (statistics == null)
                    { 
                        return false;
                    }

                    rowSize = statistics.GetTotalNum();
                }
                fileSize = GetFileSize(tm.TrainingDataPath);
            }
            catch (SodaCoreException e)
            {
                Int32 code = e.ErrorCode;
                Logger.Error(string.Format("[Error] GetDataFileInfo ErrorCode = {0}", e.ErrorCode));
                result = false;
            }

            return result;
        }

		/// <summary>
		/// ファイルサイズ(byte)を取得する
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private long GetFileSize(string path)
        {
            // An empty or null path gives 0. For a path that does not exist, FileInfo.Length
            // throws.
            long size = 0;
            if (!string.IsNullOrEmpty(path))
            {
                FileInfo fi = new FileInfo(path);
                size = fi.Length;
            }
            return size;
        }

        /// <summary>
        /// ファイルサイズ(byte)を単位付きの文字列に変換する
        /// </summary>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        private string GetFileSizeWithUnit(long fileSize)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            int index = 0;
            double tmp = fileSize;
            // The value is divided while it is strictly greater than 1024 and a larger unit is
            // left. So 1024 stays "1024.0B", 1536 becomes "1.5KB", and TB is the cap for any
            // larger size.
            while (tmp > 1024 && index + 1 < units.Length)
            {
                tmp /= 1024;
                index++;
            }
            return $"{tmp:0.0}{units[index]}";
        }

        /// <summary>
        /// ファイルサイズ(byte)を単位付きの文字列に変換する
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string GetFileSizeWithUnit(string path)
        {
            // Missing files return an empty string, which keeps the byte overload from reaching
            // FileInfo.Length on a path that does not exist.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return string.Empty;
            }

            return GetFileSizeWithUnit(GetFileSize(path));
        }

		/// <summary>
		/// デフォルト値選択値を作成
		/// </summary>
		/// <param name="binPair"></param>
		/// <returns></returns>
		private string CreateDefaultSelectValue(Tuple<string, string> binPair)
        {
            // Each resource string is split on commas and its first two parts form a pair, so each
            // resource needs at least one comma. A pair matches the sorted keys in either order,
            // ignoring case, and the resource's first value is returned. For a hypothetical pair
            // "P,Q", keys ("q","p") match through the reversed check and return "P".
            string retVal = string.Empty;
            List<Tuple<string, string>> defaultValuePair = new List<Tuple<string, string>>();
            string[] binaryPlposImportantString1 = Properties.Resources.IDS_Bin_Prediction_DefaultValuePair1.Split(',');
            string[] binaryPlposImportantString2 = Properties.Resources.IDS_Bin_Prediction_DefaultValuePair2.Split(',');
            string[] binaryPlposImportantString3 = Properties.Resources.IDS_Bin_Prediction_DefaultValuePair3.Split(',');

            defaultValuePair.Add(Tuple.Create(binaryPlposImportantString1[0], binaryPlposImportantString1[1]));
            defaultValuePair.Add(Tuple.Create(binaryPlposImportantString2[0], binaryPlposImportantString2[1]));
            defaultValuePair.Add(Tuple.Create(binaryPlposImportantString3[0], binaryPlposImportantString3[1]));

            foreach(var defaultValue in defaultValuePair)
            {
                if(string.Equals(defaultValue.Item1, binPair.Item1, StringComparison.OrdinalIgnoreCase))
                {
                    // When the first values match but the second ones do not, the loop moves to
                    // the next pair without trying the reversed check.
                    if(!string.Equals(defaultValue.Item2, binPair.Item2, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    retVal = defaultValue.Item1;
                    break;
                }
                else if(string.Equals(defaultValue.Item2, binPair.Item1, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(defaultValue.Item1, binPair.Item2, StringComparison.OrdinalIgnoreCase))
                {
                    retVal = defaultValue.Item1;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// カラム(データ)リストを取得する
        /// 
        /// 返却されたカラム(データ)リストのDataTypeは
        /// ModelSetting設定画面で選択された物理型で
        /// 更新されている
        /// </summary>
        /// <param name="tm"></param>
        /// <returns></returns>
        private ColumnListWrapper CreateUsedColumnList(Training tm)
        {
            // The list is created through the core's ClassFactory. Each used TrainingData's own
            // column object gets its type from the UI choice (Date to DATE, Number to REAL, Text
            // to TEXT, anything else to None) and is appended at the end. A SodaCoreException
            // gives null and drops the partly built list.
            ColumnListWrapper retList = null;
            try
            {
                retList = (ColumnListWrapper)tm.Core.ClassFactory.CreateObject(typeof(ColumnListWrapper));

                foreach (var item in tm.TrainingDatas)
                {
                    if (item.IsUsed)
                    {
                        ColumnWrapper column = item.Column;

                        switch (item.DataType)
                        {
                            case TrainingDataType.Date:
                                // SetColumnType changes the column object that the TrainingData
                                // holds, so the new type stays on that column after this method
                                // returns.
                                column.SetColumnType(ColumnWrapper.ColumnTypeID.DATE);
                                break;
                            case TrainingDataType.Number:
                                column.SetColumnType(ColumnWrapper.ColumnTypeID.REAL);
                                break;
                            case TrainingDataType.Text:
                                column.SetColumnType(ColumnWrapper.ColumnTypeID.TEXT);
                                break;
                            default:
                                column.SetColumnType(ColumnWrapper.ColumnTypeID.None);
                                break;
                        }

                        retList.InsertAt(retList.GetSize(), column);
                    }
                }
            }
            catch (SodaCoreException e)
            {
                Int32 code = e.ErrorCode;
                Logger.Error(string.Format("[Error] CreateUsedColumnList ErrorCode = {0}", e.ErrorCode));
                retList = null;
            }
            return retList;
        }
    }
}
