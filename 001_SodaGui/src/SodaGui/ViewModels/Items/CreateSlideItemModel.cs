namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 作成スライド評価
    /// </summary>
    public enum CreateSlideEvaluation
    {
        NONE,       // 何もしていない
        USEFUL,     // 役に立つ(good)
        USELESS,    // 役に立たない(bad)
    }
}
