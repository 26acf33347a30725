using System.Collections.Generic;

namespace SodaGui.Models
{
    /// <summary>
    /// インサイトの表(列の基本情報、改善ポイントの詳細)
    /// </summary>
    public class InsightTable : InsightContentBase
    {
        /// <summary>
        /// 表のタイトル
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 見出し
        /// </summary>
        public List<string> Columns { get; set; }

        /// <summary>
        /// 行ごとの値
        /// </summary>
        public List<List<string>> Rows { get; set; }
    }
}
