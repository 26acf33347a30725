/*
 * Builds a list of per-file aggregation summaries from a saved horizontal join setting. Each
 * aggregation file becomes one item, and each of its columns is paired with a display label for
 * its type and the calculation method chosen for it. The constructor creates the list and loads it
 * at once. LoadSetting only appends, so a second call adds the same files again.
 */
using System.Collections.Generic;
using SodaCoreWrapper;
using SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin;
using SodaGui.ViewModels.Bases;

namespace SodaGui.ViewModels.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// データ結合の集計設定タブビューモデル
    /// </summary>
    public class CustomDataJoinAggregationSettingTabViewModel : SharedPropertyBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomDataJoinAggregationSettingTabViewModel(ProcessHorizontalJoinSettingWrapper horizontalSettingWrapper)
        {
            // The list is created before LoadSetting runs because LoadSetting only adds to it and
            // never creates it.
            AggregationItemList = new List<DataJoinAggregationItem>();
            LoadSetting(horizontalSettingWrapper);
        }

        /// <summary>
        /// 集計一覧取得設定
        /// </summary>
        public List<DataJoinAggregationItem> AggregationItemList { get; private set; }

        /// <summary>
        /// 保存設定の読込
        /// </summary>
        /// <param name="horizontalSettingWrapper">保存している横結合設定</param>
        public void LoadSetting(ProcessHorizontalJoinSettingWrapper horizontalSettingWrapper)
        {
            // A null setting leaves AggregationItemList empty rather than failing.
            if (horizontalSettingWrapper != null)
            {
                foreach (var aggregationFile in horizontalSettingWrapper.AggregationFileList)
                {
                    List<AggregationColumnItem> columnList = new List<AggregationColumnItem>();
                    var name = aggregationFile.Name;
                    // Each column becomes one item in file order. The method is taken from
                    // MethodList at SelectedMethodIndex, so that index must lie inside the list;
                    // for example, MethodList {m0, m1, m2} with index 1 gives m1.
                    foreach (var columnData in aggregationFile.ColumnList)
                    {
                        var colName = columnData.Name;
                        string columnType = string.Empty;
                        // データタイプを表示用の文字列に変換
                        switch (columnData.ColumnType)
                        {
                            // Any column type not listed in these cases keeps the empty string as
                            // its display label.
                            case ColumnWrapper.ColumnTypeID.DATE:
                                columnType = Properties.Resources.IDS_Enum_TrainingDataType_Date;
                                break;
                            // INTEGER and REAL fall through to one case and show the same number
                            // label.
                            case ColumnWrapper.ColumnTypeID.INTEGER:
                            case ColumnWrapper.ColumnTypeID.REAL:
                                columnType = Properties.Resources.IDS_Enum_TrainingDataType_Number;
                                break;
                            case ColumnWrapper.ColumnTypeID.STRING:
                                columnType = Properties.Resources.IDS_Enum_TrainingDataType_String;
                                break;
                            case ColumnWrapper.ColumnTypeID.TEXT:
                                columnType = Properties.Resources.IDS_Enum_TrainingDataType_Text;
                                break;
                        }

                        // 選択されている計算方法
                        var selectedMethod = columnData.MethodList[columnData.SelectedMethodIndex];
                        AggregationColumnItem columnItem = new AggregationColumnItem(colName, columnType, selectedMethod);
                        columnList.Add(columnItem);
                    }

                    // One item is added per aggregation file, even when its column list is empty.
                    DataJoinAggregationItem fileAggregationItem = new DataJoinAggregationItem(name, columnList);
                    AggregationItemList.Add(fileAggregationItem);
                }
            }
        }
    }
}
