/*
 * The direction or base used to combine data, the verdict of a combine check, and which end (From
 * or To) a period selector sets.
 */
using SodaCoreWrapper;

namespace SodaGui.Models
{
    public enum ConbindingDataType
    {
        Vertical,       // 垂直方向に Training→Evaluation
        Horizontal,     // 水平方向に Main→Sub
        Main,       // Mainに日時が設定
    }

    public enum DataCombineResult
    {
        Possible,       // 実施可能(適正が確認できたので進める)
        Warning,        // 何らかの注意が必要
        Error,      // 現状では実施できないため結合できない
    }

    public enum TimelinePeriodCmbCategory       // 基準時刻列名の期間項目を判断
    {
        From,
        To
    }
}
