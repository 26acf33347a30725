using System.Collections.Generic;

namespace SodaGui.Models
{
    /// <summary>
    /// インサイト画面の 1 枚のカード(1 列、1 組の列、またはデータ品質のまとめ)
    /// </summary>
    public class InsightCategory
    {
        /// <summary>
        /// カードのタイトル
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 対象の列名
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// インサイトの種類(histogram, frequency, pair_plot, trend, mi_score_heatmap など)
        /// </summary>
        public string InsightType { get; set; }

        /// <summary>
        /// 予測対象の列か
        /// </summary>
        public bool IsTargetColumn { get; set; }

        /// <summary>
        /// カードに並べる内容
        /// </summary>
        public List<InsightContentBase> Contents { get; set; } = new List<InsightContentBase>();
    }
}
