namespace SodaGui.Models
{
    /// <summary>
    /// インサイト画面に並べる内容(グラフ、表、文章)の基底クラス
    /// </summary>
    public class InsightContentBase
    {
    }
}
