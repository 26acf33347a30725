/*
 * Turns the columns read by a ProcessInputFileWrapper into rows for a column settings grid and
 * into a list of layout choices, then writes the user's choices back to the same wrapper.
 * CreateColumnList and CreateFormatItemList read from the wrapper, while RegisterColumnType and
 * RegisterFormat push the edited values back. The wrapper is the only state these methods share.
 * RegisterColumnType uses a row's position in the list as the core column index, so the list must
 * keep the order GetColumnList returned. Both register methods log failures instead of throwing.
 */
using SodaCoreWrapper;
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SodaGui.Models.Overlay.Dataset.Custom
{
    /// <summary>
    /// データ整形を行うModelクラス
    /// </summary>
    public class CustomDataFormatSettingModel
    {
        /// <summary>
        /// データセットのクラスから、列項目一覧を作成
        /// </summary>
        /// <param name="processWrapper"></param>
        /// <returns></returns>
        public List<DatasetColumnItem> CreateColumnList(ProcessInputFileWrapper processWrapper)
        {
            List<DatasetColumnItem> columnList = new List<DatasetColumnItem>();

            // The column list is materialised once, and rows are built in the order the wrapper
            // reports. RegisterColumnType later relies on that order for its indexes.
            var sodaColumns = processWrapper.GetColumnList().ToList();

            // データ種別の候補を並べる順番
            var typeOrder = new List<TrainingDataType>();

            // This list, not the enum declaration, fixes the order of choices in every row's type
            // list: Date, String, Number, Text.
            typeOrder.Add(TrainingDataType.Date);
            typeOrder.Add(TrainingDataType.String);
            typeOrder.Add(TrainingDataType.Number);
            typeOrder.Add(TrainingDataType.Text);

            // 列毎の情報を取得
            foreach (var sodaColumn in sodaColumns)
            {
                var statisticsWrapper = sodaColumn.GetStatistics();

                // 列名を把握
                var columnName = sodaColumn.GetColumnName().GetStr();

                // ユニークの数
                var uniqueNumStr = statisticsWrapper.GetUniqueNum().ToString();

                // 欠損値の割合
                double missingRatio = 0;
                int totalNum = statisticsWrapper.GetTotalNum();
                // A column with zero total values would divide by zero, so its missing ratio is
                // reported as 0.
                if (totalNum != 0)
                {
                    missingRatio = (double)statisticsWrapper.GetMissingNum() / totalNum;
                }
                else
                {
                    missingRatio = 0;
                }

                // P0 formats the ratio as a whole percentage in the current culture. For example,
                // 3 missing out of 12 gives 0.25, which is shown as 25%.
                var missingRatioStr = string.Format("{0:P0}", missingRatio);

                var item = new DatasetColumnItem(columnName, uniqueNumStr, missingRatioStr);

                {
                    // 選択名データ種別を把握

                    var targetDataColumnType = sodaColumn.GetColumnType();

                    // The core's current column type picks the initial selection. INTEGER and REAL
                    // both become Number, and an unrecognised type falls back to String.
                    switch (targetDataColumnType)
                    {
                        case ColumnWrapper.ColumnTypeID.DATE:
                            item.DataType = TrainingDataType.Date;
                            break;
                        case ColumnWrapper.ColumnTypeID.INTEGER:
                        case ColumnWrapper.ColumnTypeID.REAL:
                            item.DataType = TrainingDataType.Number;
                            break;
                        case ColumnWrapper.ColumnTypeID.STRING:
                            item.DataType = TrainingDataType.String;
                            break;
                        case ColumnWrapper.ColumnTypeID.TEXT:
                            item.DataType = TrainingDataType.Text;
                            break;
                        default:
                            item.DataType = TrainingDataType.String;
                            break;
                    }

                    // データ種別を順番に編集

                    foreach (TrainingDataType targetType in typeOrder)
                    {
                        // Each candidate type is offered only if the core reports the column as
                        // compatible with it. A row's list can therefore hold anywhere from zero
                        // to four entries, and it is filled independently of the DataType chosen
                        // above.
                        ComboBoxItemContext targetContext = null;

                        switch (targetType)
                        {
                            // 日付 (yyyy/mm/dd HH:MM:SS.fff)
                            case TrainingDataType.Date:

                                if (sodaColumn.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.DATE))
                                {
                                    targetContext = new ComboBoxItemContext(
                                        Properties.Resources.IDS_Enum_TrainingDataType_Date,
                                        TrainingDataType.Date);
                                }

                                break;

                            // 数値データ (1234)
                            case TrainingDataType.Number:

                                // Number is offered when the column fits either INTEGER or REAL.
                                if (sodaColumn.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.INTEGER) ||
                                     sodaColumn.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.REAL))
                                {
                                    targetContext = new ComboBoxItemContext(
                                        Properties.Resources.IDS_Enum_TrainingDataType_Number,
                                        TrainingDataType.Number);
                                }

                                break;

                            // 文字列 (○×△)
                            case TrainingDataType.String:

                                if (sodaColumn.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.STRING))
                                {
                                    targetContext = new ComboBoxItemContext(
                                        Properties.Resources.IDS_Enum_TrainingDataType_String,
                                        TrainingDataType.String);
                                }

                                break;

                            // テキスト
                            case TrainingDataType.Text:

                                if (sodaColumn.IsCompatibleColumnType(ColumnWrapper.CandidateTypeFlags.TEXT))
                                {
                                    targetContext = new ComboBoxItemContext(
                                        Properties.Resources.IDS_Enum_TrainingDataType_Text,
                                        TrainingDataType.Text);
                                }

                                break;

                        }

                        // 列の種文字列対応可能なら、その列の設定に登録する
                        if (targetContext != null)
                        {
                            item.DataTypes.Add(targetContext);
                        }
                    }

                    // Each column yields exactly one row, whatever its candidate list holds.
                    columnList.Add(item);
                }
            }

            return columnList;
        }

        /// <summary>
        /// フォーマット種別の選択項目一覧を作成
        /// </summary>
        /// <param name="processWrapper"></param>
        /// <returns></returns>
        public List<DatasetFormatSelectItem> CreateFormatItemList(ProcessInputFileWrapper processWrapper)
        {
            List<DatasetFormatSelectItem> itemList = new List<DatasetFormatSelectItem>();

            // 現在のフォーマット種別を取得
            var currentSelectFormatId = processWrapper.GetFormat();

            // フォーマットの種別候補の列情報を作成
            itemList.Add(new DatasetFormatSelectItem("通常 (列＝項目)", (int)DataConvertFormatType.NONE));
            // The three entries are listed in this fixed order, with the enum values cast to int
            // as their IDs.
            itemList.Add(new DatasetFormatSelectItem("系列名×日時", (int)DataConvertFormatType.NAMES_INCOLUMN_DATES_INROW));
            itemList.Add(new DatasetFormatSelectItem("日時×系列名", (int)DataConvertFormatType.NAMES_INROW_DATES_INCOLUMN));

            // The format ID currently held by the wrapper marks the matching entry as selected. If
            // no entry matches, every entry stays unselected.
            var selectedFormatElem = itemList.FirstOrDefault(item => item.FormatTypeID == currentSelectFormatId);

            // 選択済みを反映する
            if (selectedFormatElem != null)
            {
                selectedFormatElem.IsSelected = true;
            }

            return itemList;
        }

        /// <summary>
        /// 列情報の解析モードの種別を更新
        /// </summary>
        /// <param name="processWrapper"></param>
        /// <param name="columnList"></param>
        public void RegisterColumnType(ProcessInputFileWrapper processWrapper, List<DatasetColumnItem> columnList)
        {
            try
            {
                foreach (var item in columnList)
                {
                    // 列情報位置取得
                    int targetIndex = columnList.IndexOf(item);

                    int targetTypeID = 0;

                    // Number is written back as INTEGER, including for a column whose core type
                    // was REAL. An unknown value falls back to STRING.
                    switch (item.DataType)
                    {
                        case TrainingDataType.String:
                            targetTypeID = (int)ColumnWrapper.ColumnTypeID.STRING;
                            break;

                        case TrainingDataType.Date:
                            targetTypeID = (int)ColumnWrapper.ColumnTypeID.DATE;
                            break;

                        case TrainingDataType.Number:
                            targetTypeID = (int)ColumnWrapper.ColumnTypeID.INTEGER;
                            break;

                        case TrainingDataType.Text:
                            targetTypeID = (int)ColumnWrapper.ColumnTypeID.TEXT;
                            break;

                        default:
                            targetTypeID = (int)ColumnWrapper.ColumnTypeID.STRING;
                            break;
                    }

                    // 列解析処理時の種別を登録
                    processWrapper.SetColumnType(targetIndex, targetTypeID);
                }
            }

            catch (Exception ex)
            {
                // A failure stops the loop at the row that threw, and the caller gets no signal.
                // Rows before that one keep the types they were just given.
                Logger.Error(string.Format("[Error] RegisterColumnType Error='{0}'", ex.Message));
            }
        }

        /// <summary>
        /// フォーマットを整形して登録する
        /// </summary>
        /// <param name="processWrapper"></param>
        /// <param name="selectedItem"></param>
        public void RegisterFormat(ProcessInputFileWrapper processWrapper, DatasetFormatSelectItem selectedItem)
        {
            try
            {
                // Only the selected item's FormatTypeID is passed to the core. A failure is logged
                // and not reported to the caller.
                processWrapper.SetFormatAndConvert(selectedItem.FormatTypeID);
            }

            catch (Exception ex)
            {
                Logger.Error(string.Format("[Error] RegisterFormat Error='{0}'", ex.Message));
            }
        }
    }
}
