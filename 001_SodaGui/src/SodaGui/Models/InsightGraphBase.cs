using System.Collections.Generic;

namespace SodaGui.Models
{
    /// <summary>
    /// 軸ラベルを持つインサイトのグラフの基底クラス
    /// </summary>
    public class InsightGraphBase : InsightContentBase
    {
        /// <summary>
        /// 横軸のラベル
        /// </summary>
        public List<string> Labels { get; set; }
    }
}
