/*
 * Reports the time-series training-data information computed with dataset statistics: how many
 * series are invalid and what they are named. Two extension methods link it to the other wrappers.
 * One hands series column information to a statistics calculation context, and the other fetches
 * this information from finished statistics. Both extensions read the other wrappers' raw pointers
 * directly.
 */
namespace SodaCoreWrapper
{
    /// <summary>時系列の学習データの情報: 欠けた時刻があり、欠損行を入れた系列。DataSetStatisticsWrapper.GetTimeLineForecastInfo で取ります。</summary>
    public class TimeLineForecastInfoWrapper : SodaIFWrapper
    {
        internal unsafe TimeLineForecastInfoWrapper(sodacore.TimeLineForecastInfo_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.TimeLineForecastInfo_i* Info => IF<sodacore.TimeLineForecastInfo_i>();

        public unsafe int GetInvalidSeriesCount()
        {
            return Info->GetInvalidSeriesCount();
        }

        /// <summary>
        /// The names come back as a new list wrapper that the caller owns and must dispose.
        /// </summary>
        public unsafe CoreStringListWrapper GetInvalidSeriesNameList()
        {
            return new CoreStringListWrapper(Info->GetInvalidSeriesNameList());
        }
    }

    /// <summary>時系列の学習の統計に関する、統計の計算設定と統計結果の操作。</summary>
    public static class TimeLineStatisticsExtension
    {
        /// <summary>時系列の系列情報を統計の計算に渡します。</summary>
        public static unsafe void SetTLForecastSeriesColumnInfo(this CalcStatCtxWrapper ctx, TLForecastSeriesColumnInfoWrapper info)
        {
            ((sodacore.CalcStatCtx_i*)ctx.m_pIF)->SetTLForecastSeriesColumnInfo(info == null ? null : (sodacore.TLForecastSeriesColumnInfo_i*)info.m_pIF);
        }

        /// <summary>時系列の学習データの情報。</summary>
        public static unsafe TimeLineForecastInfoWrapper GetTimeLineForecastInfo(this DataSetStatisticsWrapper stats)
        {
            // stats must be live, because its pointer is cast directly instead of going through
            // the IF disposal check.
            return new TimeLineForecastInfoWrapper(((sodacore.DataSetStatistics_i*)stats.m_pIF)->GetTimeLineForecastInfo());
        }
    }
}
