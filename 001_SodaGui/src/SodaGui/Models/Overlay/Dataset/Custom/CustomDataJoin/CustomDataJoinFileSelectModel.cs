/*
 * Lists the datasets of a horizontal join setting as selectable rows and passes the index of the
 * chosen main dataset back to the core. CreateSelectFileItemList copies each dataset's name and
 * column names into a DataJoinSelectFileItem while preserving DatasetList order. As a result, the
 * position of a row is the index that RegisterSelectFile expects.
 */
using SodaGui.ViewModels.Overlay.Dataset.Custom;
using System.Collections.Generic;

namespace SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// 分析モードのデータ結合時のファイル選択モデルクラス
    /// </summary>
    public class CustomDataJoinFileSelectModel
    {
        /// <summary>
        /// 表示用情報を保持する行データを生成
        /// </summary>
        /// <param name="joinSettingWrapper">データ結合のマネージャ</param>
        /// <returns>ファイル選択情報リスト</returns>
        public List<DataJoinSelectFileItem> CreateSelectFileItemList(SodaCoreWrapper.ProcessHorizontalJoinSettingWrapper joinSettingWrapper)
        {
            // An empty DatasetList gives an empty list.
            List<DataJoinSelectFileItem> itemList = new List<DataJoinSelectFileItem>();

            // ファイルからタイプ選択のリストを作成
            foreach (SodaCoreWrapper.PHJSDataset dataset in joinSettingWrapper.DatasetList)
            {
                // ファイル名格納
                var filename = dataset.Name;

                // ファイルが持つカラムを格納
                List<string> columnList = new List<string>();
                // Column names are added to a new list instead of handing the dataset's own
                // collection to the row.
                foreach (string columnItem in dataset.ColumnList)
                {
                    columnList.Add(columnItem);
                }

                DataJoinSelectFileItem item = new DataJoinSelectFileItem(filename, columnList);
                itemList.Add(item);
            }

            return itemList;
        }

        /// <summary>
        /// 選択されたメインデータの情報をClassへ伝える
        /// </summary>
        /// <param name="joinSettingWrapper"></param>
        /// <param name="fileIndex"></param>
        public void RegisterSelectFile(SodaCoreWrapper.ProcessHorizontalJoinSettingWrapper joinSettingWrapper, int fileIndex)
        {
            // マネージャの情報に選択されたものを格納
            joinSettingWrapper.SetMainDataAndInitPage2(fileIndex);
        }
    }
}
