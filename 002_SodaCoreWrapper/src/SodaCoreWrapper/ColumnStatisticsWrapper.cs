/*
 * Wraps native per-column statistics, extends MetricsWrapper, and sends each getter through one
 * typed pointer. The values cover missing and unique counts, numeric summaries, correlation with
 * the target, date ranges as UNIX time, text lengths and a value-count map. Two results are turned
 * into managed types: the time unit through Module1.ToTimeUnitType, and the date pattern into a
 * new CoreStringWrapper.
 */
namespace SodaCoreWrapper
{
    /// <summary>列の統計です。</summary>
    public class ColumnStatisticsWrapper : MetricsWrapper
    {
        internal unsafe ColumnStatisticsWrapper(sodacore.ColumnStatistics_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Each getter reads through this property, which asks the base class for the statistics
        /// interface on every call.
        /// </summary>
        private unsafe sodacore.ColumnStatistics_i* Stat => IF<sodacore.ColumnStatistics_i>();

        public unsafe long GetMissingNum()
        {
            return Stat->GetMissingNum();
        }

        public unsafe long GetUniqueNum()
        {
            return Stat->GetUniqueNum();
        }

        public unsafe double GetMinValue()
        {
            return Stat->GetMinValue();
        }

        public unsafe double GetMaxValue()
        {
            return Stat->GetMaxValue();
        }

        public unsafe double GetMean()
        {
            return Stat->GetMean();
        }

        public unsafe double GetMedian()
        {
            return Stat->GetMedian();
        }

        /// <summary>目的変数との相関係数。</summary>
        public unsafe double GetCoRCoef()
        {
            return Stat->GetCoRCoef();
        }

        /// <summary>目的変数との相関の強さ (0..1)。</summary>
        public unsafe double GetCoRScore()
        {
            return Stat->GetCoRScore();
        }

        /// <summary>日時列の値の間隔に合う時間単位。</summary>
        public unsafe TimeUnitType GetAppropriateTimeUnit()
        {
            // The native time-unit value is mapped to the managed TimeUnitType enum by a helper
            // instead of a direct cast.
            return Module1.ToTimeUnitType(Stat->GetAppropriateTimeUnit());
        }

        public unsafe long GetMinDateByUnixTime()
        {
            return Stat->GetMinDateByUnixTime();
        }

        public unsafe long GetMaxDateByUnixTime()
        {
            return Stat->GetMaxDateByUnixTime();
        }

        /// <summary>最小値から最大値までの rate の位置の値。</summary>
        public unsafe double GetValueOfMinMaxRange(double rate)
        {
            return Stat->GetValueOfMinMaxRange(rate);
        }

        /// <summary>最小の日時から最大の日時までの rate の位置の日時 (UNIX 時間)。</summary>
        public unsafe long GetDateOfMinMaxRangeByUnixTime(double rate)
        {
            return Stat->GetDateOfMinMaxRangeByUnixTime(rate);
        }

        public unsafe CoreStringWrapper GetSelectedDateFormatPattern()
        {
            // The native method yields a managed string, which FromString turns into a newly
            // created engine string object.
            return CoreStringWrapper.FromString(Stat->GetSelectedDateFormatPattern());
        }

        public unsafe double GetTextAverageLength()
        {
            return Stat->GetTextAverageLength();
        }

        public unsafe long GetTextLengthUniqueNum()
        {
            return Stat->GetTextLengthUniqueNum();
        }

        public unsafe bool IsHasLossValue()
        {
            return Stat->IsHasLossValue();
        }

        public unsafe bool IsHasTextData()
        {
            return Stat->IsHasTextData();
        }

        /// <summary>値ごとの件数。</summary>
        public unsafe ValueCountMapWrapper GetValCntMap()
        {
            // Each call creates a new map wrapper around the native map.
            return new ValueCountMapWrapper(Stat->GetValCntMap());
        }
    }
}
