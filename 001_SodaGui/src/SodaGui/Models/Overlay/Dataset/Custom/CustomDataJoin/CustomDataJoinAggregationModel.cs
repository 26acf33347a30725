/*
 * Builds per-file rows of aggregation choices from a horizontal join setting wrapper and writes
 * the chosen method indexes back to it. CreateAggregationItem walks AggregationFileList and each
 * file's ColumnList in order. It produces one DataJoinAggregationItem per file and one
 * AggregationColumnItem per column. RegisterAggregation matches rows back purely by position, so
 * the list it receives must keep the shape and order that CreateAggregationItem produced.
 */
using SodaGui.Utility;
using SodaGui.ViewModels.Items;
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// データーセットを追加の際に表示する データ結合時の集計情報Modelクラス
    /// </summary>
    public class CustomDataJoinAggregationModel
    {
        /// <summary>
        /// 集計表示用のArrayを設計する
        /// </summary>
        /// <param name="joinsettingWrapper">データ結合クラス</param>
        /// <returns>集計表示用のArray</returns>
        public List<DataJoinAggregationItem> CreateAggregationItem(SodaCoreWrapper.ProcessHorizontalJoinSettingWrapper joinsettingWrapper)
        {
            List<DataJoinAggregationItem> aggregationItemList = new List<DataJoinAggregationItem>();

            // ファイルからタイプ選択のリストを作成
            foreach (SodaCoreWrapper.PHJSAggregationFile aggregationFileItem in joinsettingWrapper.AggregationFileList)
            {
                List<AggregationColumnItem> aggregationColumnList = new List<AggregationColumnItem>();
                string fileName = aggregationFileItem.Name;
                foreach (SodaCoreWrapper.PHJSAggregationColumn colItem in aggregationFileItem.ColumnList)
                {
                    ObservableCollection<ComboBoxItemContext> comboboxList = new ObservableCollection<ComboBoxItemContext>();

                    string columnName = colItem.Name;
                    string datatypeStr = string.Empty;
                    // The core column type becomes a localized label. INTEGER and REAL share the
                    // Number label, and an unrecognised type leaves the label empty.
                    switch (colItem.ColumnType)
                    {
                        case SodaCoreWrapper.ColumnWrapper.ColumnTypeID.DATE:
                            datatypeStr = SodaGui.Properties.Resources.IDS_Enum_TrainingDataType_Date;
                            break;
                        case SodaCoreWrapper.ColumnWrapper.ColumnTypeID.INTEGER:
                        case SodaCoreWrapper.ColumnWrapper.ColumnTypeID.REAL:
                            datatypeStr = SodaGui.Properties.Resources.IDS_Enum_TrainingDataType_Number;
                            break;
                        case SodaCoreWrapper.ColumnWrapper.ColumnTypeID.STRING:
                            datatypeStr = SodaGui.Properties.Resources.IDS_Enum_TrainingDataType_String;
                            break;
                        case SodaCoreWrapper.ColumnWrapper.ColumnTypeID.TEXT:
                            datatypeStr = SodaGui.Properties.Resources.IDS_Enum_TrainingDataType_Text;
                            break;
                        default:
                            break;
                    }

                    // Each method name becomes a combo entry whose value is its position. For
                    // example, three methods give values 0, 1 and 2, so a selected index maps
                    // straight back to the core's method list.
                    int methodidx = 0;
                    foreach (string methodItem in colItem.MethodList)
                    {
                        ComboBoxItemContext comboboxitem = new ComboBoxItemContext(methodItem, methodidx);
                        comboboxList.Add(comboboxitem);
                        methodidx++;
                    }

                    // The core's current choice is copied as the row's initial selection.
                    int selectedIndex = colItem.SelectedMethodIndex;

                    // AggregationColumnItemの生成
                    AggregationColumnItem aggregationColumnItem = new AggregationColumnItem(columnName, datatypeStr, comboboxList);
                    aggregationColumnItem.SelectedAggregationIndex = selectedIndex;
                    aggregationColumnList.Add(aggregationColumnItem);
                }

                // DataJoinAggregationItemの生成
                DataJoinAggregationItem aggItem = new DataJoinAggregationItem(fileName, aggregationColumnList);
                aggregationItemList.Add(aggItem);
            }

            return aggregationItemList;
        }
        /// <summary>
        /// 集計情報を登録する
        /// </summary>
        /// <param name="joinsettingWrapper">データ結合クラス</param>
        /// <param name="itemList">集計表示用のArray</param>
        public void RegisterAggregation(SodaCoreWrapper.ProcessHorizontalJoinSettingWrapper joinsettingWrapper, List<DataJoinAggregationItem> itemList)
        {
            try
            {
                int fileIdx = 0;
                List<SodaCoreWrapper.PHJSAggregationFile> aggegatefilelist = joinsettingWrapper.AggregationFileList;
                foreach(DataJoinAggregationItem item in itemList)
                {
                    // Rows are paired with files and columns by counting position, not by name.
                    // For example, the second row's third column writes to
                    // AggregationFileList[1].ColumnList[2].
                    SodaCoreWrapper.PHJSAggregationFile aggregatefile = aggegatefilelist[fileIdx];
                    int columnIdx = 0;
                    foreach(AggregationColumnItem aggregationColitem in item.AggregationColumnList)
                    {
                        aggregatefile.ColumnList[columnIdx].SelectedMethodIndex = aggregationColitem.SelectedAggregationIndex;
                        columnIdx++;
                    }

                    fileIdx++;
                }
            }

            catch (Exception ex)
            {
                // Any exception, such as an index out of range when itemList is longer than the
                // core's file list, is logged and swallowed. Assignments made before it stay in
                // place.
                Logger.Error(string.Format("[Error] RegisterAggregation Error='{0}'", ex.Message));
            }
        }

    }
}
