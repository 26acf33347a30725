namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// 説明というか演出を左右どっちに出すか決めるために利用
    /// </summary>
    public enum Expository
    {
        On,
        Off,
        None,
    }

    /// <summary>
    /// 結果メッセージ用のカラー設定
    /// </summary>
    public enum MsgBoxTextColor
    {
        Red,
        Black,
    }
}
