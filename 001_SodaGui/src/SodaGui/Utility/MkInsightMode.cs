/*
 * Output modes whose StringValue attributes hold the lowercase text "summary" and "all".
 */
namespace SodaGui.Utility
{
    /// <summary>
    /// mk-insight の出力モード
    /// </summary>
    public enum MkInsightMode
    {
        [StringValue("summary")]
        SUMMARY,
        [StringValue("all")]
        ALL,
    }
}
