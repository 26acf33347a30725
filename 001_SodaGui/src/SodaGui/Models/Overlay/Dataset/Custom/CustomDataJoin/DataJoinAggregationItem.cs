/*
 * Holds the rows shown for aggregation during a data join: one DataJoinAggregationItem per file,
 * each owning a list of AggregationColumnItem, one per column. The items keep references to the
 * lists they are given rather than making copies. After construction, SelectedAggregationIndex is
 * the only settable member, and it is the value CustomDataJoinAggregationModel reads back.
 */
using SodaGui.ViewModels.Items;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// データ結合時の集計リストアイテムです
    /// </summary>
    public class DataJoinAggregationItem
    {
        /// <summary>
        /// ファイル名を取得、登録する
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// 集計情報のリストを取得、登録する
        /// </summary>
        public List<AggregationColumnItem> AggregationColumnList { get; private set; }

        /// <summary>
        /// 一マス毎の集計情報アイテムを生成するのコンストラクタ
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="aggregationColumns">集計コンボボックスリスト</param>
        public DataJoinAggregationItem(string fileName, List<AggregationColumnItem> aggregationColumns)
        {
            this.FileName = fileName;
            // The list passed in is kept as is, so later changes to that list show through this
            // item.
            this.AggregationColumnList = aggregationColumns;
        }
    }
    /// <summary>
    /// 集計情報を保持するクラス
    /// </summary>
    public class AggregationColumnItem
    {
        /// <summary>
        /// ヘッダー名を取得、登録する
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// データ型を取得、登録する
        /// </summary>
        public string DataType { get; private set; }

        /// <summary>
        /// コンテキストリストを取得、登録する
        /// </summary>
        public ObservableCollection<ComboBoxItemContext> AggregationComboboxItemList { get; private set; }

        /// <summary>
        /// DataGridComboBoxColumnの選択されたインデックスを取得、登録する
        /// </summary>
        public int SelectedAggregationIndex { get; set; }

        /// <summary>
        /// DataGridTextColumnのコンテキストを取得、登録する
        /// </summary>
        public string SelectedAggreagtionMethod { get; private set; }

        /// <summary>
        /// 集計情報アイテムを生成するのコンストラクタ
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="datatype">データ型</param>
        /// <param name="aggregationComboBoxItemContexts">集計コンボボックスリスト</param>
        public AggregationColumnItem(string columnName, string datatype, ObservableCollection<ComboBoxItemContext> aggregationComboBoxItemContexts)
        {
            // This constructor fills the combo list and leaves SelectedAggreagtionMethod null. The
            // row's selection is set afterwards through SelectedAggregationIndex.
            this.ColumnName = columnName;
            this.DataType = datatype;
            this.AggregationComboboxItemList = aggregationComboBoxItemContexts;
        }
        /// <summary>
        /// 集計情報アイテムを生成するのコンストラクタ
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="datatype">データ型</param>
        /// <param name="aggreationMethod">集計方法</param>
        public AggregationColumnItem(string columnName, string datatype, string aggreationMethod)
        {
            // This constructor stores a fixed method text instead. AggregationComboboxItemList
            // stays null and SelectedAggregationIndex stays 0.
            this.ColumnName = columnName;
            this.DataType = datatype;
            this.SelectedAggreagtionMethod = aggreationMethod;
        }
    }
}
