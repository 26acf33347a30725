/*
 * Base for count statistics; only subclasses can construct it, and GetTotalNum reads the pointer
 * as ColumnStatistics_i, so subclasses must pass that interface.
 */
namespace SodaCoreWrapper
{
    /// <summary>件数の統計です。</summary>
    public class MetricsWrapper : SodaIFWrapper
    {
        private protected unsafe MetricsWrapper(void* pIF)
            : base(pIF)
        {
        }

        /// <summary>データの件数 (欠損を含む)。</summary>
        public unsafe int GetTotalNum()
        {
            return IF<sodacore.ColumnStatistics_i>()->GetTotalNum();
        }
    }
}
