namespace SodaGui.Models
{
    /// <summary>
    /// インサイトの文章(グラフの説明、改善ポイント)
    /// </summary>
    public class InsightText : InsightContentBase
    {
        /// <summary>
        /// 文章の種類(インサイトのキー: missing, outlier, relation_score など)
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 文章
        /// </summary>
        public string Text { get; set; }
    }
}
