/*
 * Values run in tab order, from Summary at 0 to Compare at 5.
 */
namespace SodaGui.ViewModels
{
    /// <summary>
    /// モデル結果画面のタブの位置(モデル切替時のタブ指定に使う)
    /// </summary>
    public enum PageTabEnum
    {
        Summary = 0,
        Influence = 1,
        Accuracy = 2,
        Advice = 3,
        SettingDetail = 4,
        Compare = 5,
    }
}
