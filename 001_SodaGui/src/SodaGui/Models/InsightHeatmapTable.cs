using System.Collections.Generic;

namespace SodaGui.Models
{
    /// <summary>
    /// インサイトのヒートマップ表(列同士の相互情報量や相関係数)
    /// </summary>
    public class InsightHeatmapTable : InsightContentBase
    {
        /// <summary>
        /// 表のタイトル
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 行と列のラベル(列名)
        /// </summary>
        public List<string> Labels { get; set; }

        /// <summary>
        /// 行ごとのセル
        /// </summary>
        public List<InsightHeatmapRow> Rows { get; set; }
    }

    /// <summary>
    /// ヒートマップ表の行
    /// </summary>
    public class InsightHeatmapRow
    {
        public string Label { get; set; }

        public List<InsightHeatmapCell> Cells { get; set; }
    }

    /// <summary>
    /// ヒートマップ表のセル(Intensity は 0〜1 に正規化した濃さ)
    /// </summary>
    public class InsightHeatmapCell
    {
        public double Value { get; set; }

        public double Intensity { get; set; }

        public string Text => Value.ToString("0.###");
    }
}
