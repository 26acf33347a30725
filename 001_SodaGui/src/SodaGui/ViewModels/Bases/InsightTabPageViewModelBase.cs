using SodaGui.Models;

namespace SodaGui.ViewModels.Bases
{
    /// <summary>
    /// データインサイトフェイズ
    /// </summary>
    public enum InsightPhase
    {
        INPUT,              // 入力
        SETTING,            // 設定
        PROCESSING,         // 実行中
        COMPLETED,          // 実行後
    }
}
