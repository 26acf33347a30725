/*
 * Holds one dataset row used to choose the main data in a join: its file name, its column names, a
 * single display string of those names, and a check flag whose setter goes through SetProperty of
 * SharedPropertyBase.
 */
using SodaGui.ViewModels.Bases;
using System.Collections.Generic;

namespace SodaGui.Models.Overlay.Dataset.Custom.CustomDataJoin
{
    /// <summary>
    /// データ結合時のファイル選択情報を保持するクラス
    /// </summary>
    public class DataJoinSelectFileItem : SharedPropertyBase
    {
        private bool isChecked;

        /// <summary>
        /// ファイル名を取得、登録する
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// ヘッダー文字を取得、登録する
        /// </summary>
        public List<string> ColumnList { get; private set; }

        /// <summary>
        /// ヘッダー文字を改行無しで取得、登録する
        /// </summary>
        public string ColumnsCombineName { get; private set; }

        /// <summary>
        /// メインデータかどうか判定する
        /// </summary>
        public bool IsChecked
        {
            get => this.isChecked;
            set => this.SetProperty(ref this.isChecked, value);
        }

        /// <summary>
        /// 情報保持クラスを生成するのコンストラクタ
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="columnList">ヘッダーリスト</param>
        public DataJoinSelectFileItem(string fileName, List<string> columnList)
        {
            this.FileName = fileName;
            this.ColumnList = columnList;
            this.IsChecked = false;
            this.ColumnsCombineName = string.Empty;

            // The names are joined into one display string with a space after each name, including
            // the last. For example, A and B give "A B ", and an empty list gives an empty string.
            foreach (string writeColname in columnList)
            {
                this.ColumnsCombineName += writeColname;
                this.ColumnsCombineName += " ";
            }
        }
    }
}
