/*
 * Reports two timing figures for one series, the spacing of its timestamps and the longest
 * forecast it allows, both counted in the chosen time unit.
 */
namespace SodaCoreWrapper
{
    /// <summary>時系列の時刻の統計 (時間単位の間隔, 予測できる最大の長さ) です。</summary>
    public class TimeStampStatisticsWrapper : SodaIFWrapper
    {
        internal unsafe TimeStampStatisticsWrapper(sodacore.TimeStampStatistics_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>予測できる最大の長さ (時間単位の数)。</summary>
        public unsafe int GetMaxForcastableLength()
        {
            return IF<sodacore.TimeStampStatistics_i>()->GetMaxForcastableLength();
        }

        /// <summary>時刻の間隔 (時間単位いくつ分か)。</summary>
        public unsafe long GetTimeUnitInterval()
        {
            // For example, with a daily time unit an interval of 7 means the points are one week
            // apart.
            return IF<sodacore.TimeStampStatistics_i>()->GetTimeUnitInterval();
        }
    }
}
