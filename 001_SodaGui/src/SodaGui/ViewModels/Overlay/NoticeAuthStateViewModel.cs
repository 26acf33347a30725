using System.Windows;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// SKYGuideのステート
    /// </summary>
    public enum AuthStateIDs
    {
        NEED_MAIL_KEY_INPUT,    // メールキー入力を要求している状態
        POSTPONE_INPUT,         // メールキー入力を一時停止している状態
        AUTHENTICATED,          // SKY Guideでステータスを正常受信した
        AUTH_ERROR,             // SKY Guideでエラー状態を受信した
    }
}
