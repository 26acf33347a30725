/*
 * Adds analysis-result accessors that wrap each native list the engine returns, plus a factory
 * that picks the wrapper class from the interfaces the native object supports. Wrap asks the
 * object whether it also supports the comparison interface: if it does, the plain pointer is
 * released and a comparison wrapper is returned; otherwise a plain wrapper is returned.
 * GetNewModelAnalysisResult sends its native result back through Wrap, so a nested result gets the
 * same check.
 */
namespace SodaCoreWrapper
{
    public partial class AnalysisResultWrapper
    {
        /// <summary>列ごとの影響度のまとめ (順位順)。</summary>
        public unsafe SummarizedResultEntryListWrapper GetSummarizedResult()
        {
            return new SummarizedResultEntryListWrapper(IF<sodacore.AnalysisResult_i>()->GetSummarizedResult());
        }

        /// <summary>時系列: 系列と予測時点 (GetTimingList の値) ごとのまとめ。</summary>
        public unsafe SummarizedResultEntryListWrapper GetSummarizedResultOfSeries(CoreStringWrapper seriesName, int timing)
        {
            // A null series name is passed to the engine as a null string.
            return new SummarizedResultEntryListWrapper(IF<sodacore.AnalysisResult_i>()->GetSummarizedResultOfSeries(seriesName?.GetStr(), timing));
        }

        public unsafe CoreStringImmutableListWrapper GetSeriesNameList()
        {
            return new CoreStringImmutableListWrapper(IF<sodacore.AnalysisResult_i>()->GetSeriesNameList());
        }

        /// <summary>時系列: 予測時点 (何時点先か)。</summary>
        public unsafe SIntImmutableListWrapper GetTimingList()
        {
            return new SIntImmutableListWrapper(IF<sodacore.AnalysisResult_i>()->GetTimingList());
        }

        /// <summary>分析結果のポインタを、比較結果か分析結果のラッパーにします。null なら null。</summary>
        internal static unsafe AnalysisResultWrapper Wrap(sodacore.AnalysisResult_i* p)
        {
            if (p == null)
            {
                return null;
            }
            var c = sodacore.Native.QueryInterface<sodacore.AnalysisComparationResult_i>(p);
            if (c == null)
            {
                return new AnalysisResultWrapper(p);
            }
            // Only the comparison pointer is kept, so the original pointer is released here
            // instead of being handed to a wrapper.
            sodacore.Native.Release(p);
            return new AnalysisComparationResultWrapper(c);
        }
    }

    public partial class AnalysisComparationResultWrapper
    {
        /// <summary>新しいモデルの分析結果。</summary>
        public unsafe AnalysisResultWrapper GetNewModelAnalysisResult()
        {
            return Wrap((sodacore.AnalysisResult_i*)IF<sodacore.AnalysisComparationResult_i>()->GetNewModelAnalysisResult());
        }
    }
}
