/*
 * Insight processing states. Each StringValue attribute holds lowercase snake_case text, for
 * example "not_started" for NotStarted.
 */
namespace SodaGui.Utility
{
    /// <summary>
    /// insight の状態
    /// </summary>
    public enum ProcStatus
    {
        [StringValue("not_started")]
        NotStarted,
        [StringValue("processing")]
        Processing,
        [StringValue("completed")]
        Completed,
        [StringValue("canceled")]
        Canceled,
        [StringValue("abandoned")]
        Abandoned,
    }
}
