/*
 * Read-only wrappers over the engine's summarized influence results. An entry list gives
 * per-column entries by rank. Each entry gives its positive, negative and per-class scores and
 * lists of feature scores. Each feature score gives its rank, score, occupancy and range bounds.
 * Every getter that returns an object wraps the native pointer it receives in a new wrapper. That
 * wrapper owns only that pointer and must be disposed separately from its parent.
 */
namespace SodaCoreWrapper
{
    /// <summary>列 1 つの影響度のまとめです。</summary>
    public class SummarizedResultEntryWrapper : SodaIFWrapper
    {
        internal unsafe SummarizedResultEntryWrapper(sodacore.SummarizedResultEntry_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// The pointer is fetched through IF on every use, so a call on a disposed entry throws
        /// SodaWrapperException.
        /// </summary>
        private unsafe sodacore.SummarizedResultEntry_i* Entry => IF<sodacore.SummarizedResultEntry_i>();

        public unsafe CoreStringWrapper GetColumnName()
        {
            return CoreStringWrapper.FromString(Entry->GetColumnName());
        }

        public unsafe int GetRank()
        {
            return Entry->GetRank();
        }

        public unsafe double GetPositiveScore()
        {
            return Entry->GetPositiveScore();
        }

        public unsafe double GetNegativeScore()
        {
            return Entry->GetNegativeScore();
        }

        public unsafe float GetTotalScoreOfAllClasses()
        {
            // This total is a float, while the positive and negative scores are doubles; each
            // value is passed through unconverted.
            return Entry->GetTotalScoreOfAllClasses();
        }

        public unsafe SummarizedFeatureAndScoreListWrapper GetPositiveFeatureAndScores()
        {
            return new SummarizedFeatureAndScoreListWrapper(Entry->GetPositiveFeatureAndScores());
        }

        public unsafe SummarizedFeatureAndScoreListWrapper GetNegativeFeatureAndScores()
        {
            return new SummarizedFeatureAndScoreListWrapper(Entry->GetNegativeFeatureAndScores());
        }

        /// <summary>クラスの一覧 (多値分類)。</summary>
        public unsafe CoreStringImmutableListWrapper GetClassList()
        {
            return new CoreStringImmutableListWrapper(Entry->GetClassList());
        }

        public unsafe double GetScoreForClass(CoreStringWrapper className)
        {
            // A null className reaches the engine as a null string instead of being rejected here.
            return Entry->GetScoreForClass(className?.GetStr());
        }

        public unsafe SummarizedFeatureAndScoreListWrapper GetFeatureAndScoreForClass(CoreStringWrapper className)
        {
            // Each call returns a new list wrapper, even for the same class name, and each one
            // must be disposed on its own.
            return new SummarizedFeatureAndScoreListWrapper(Entry->GetFeatureAndScoreForClass(className?.GetStr()));
        }
    }

    /// <summary>列ごとの影響度のまとめのリスト (順位順) です。</summary>
    public class SummarizedResultEntryListWrapper : SodaIFWrapper
    {
        internal unsafe SummarizedResultEntryListWrapper(sodacore.SummarizedResultEntryList_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Size and index are int for this list but ulong for the feature list, so a loop over each
        /// needs a counter of the matching type.
        /// </summary>
        public unsafe int GetSize()
        {
            return IF<sodacore.SummarizedResultEntryList_i>()->GetSize();
        }

        public unsafe SummarizedResultEntryWrapper GetAt(int index)
        {
            // No bounds check is made on this side; the index is handed to the native list
            // unchanged.
            return new SummarizedResultEntryWrapper(IF<sodacore.SummarizedResultEntryList_i>()->GetAt(index));
        }
    }

    /// <summary>特徴 (列の値や値の範囲) 1 つの影響度です。</summary>
    public class SummarizedFeatureAndScoreWrapper : SodaIFWrapper
    {
        internal unsafe SummarizedFeatureAndScoreWrapper(sodacore.SummarizedFeatureAndScore_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// The pointer is re-fetched through IF on each call, so any getter on a disposed item
        /// throws.
        /// </summary>
        private unsafe sodacore.SummarizedFeatureAndScore_i* Item => IF<sodacore.SummarizedFeatureAndScore_i>();

        public unsafe CoreStringWrapper GetFeatureName()
        {
            return CoreStringWrapper.FromString(Item->GetFeatureName());
        }

        public unsafe int GetRank()
        {
            return Item->GetRank();
        }

        public unsafe float GetScore()
        {
            return Item->GetScore();
        }

        public unsafe double GetOccupancy()
        {
            return Item->GetOccupancy();
        }

        public unsafe double GetLowerBound()
        {
            return Item->GetLowerBound();
        }

        public unsafe double GetUppeBound()
        {
            return Item->GetUpperBound();
        }

        public unsafe bool IsValueRange()
        {
            return Item->IsValueRange();
        }

        public unsafe bool IsValueRangeTypeItem()
        {
            return Item->IsValueRangeTypeItem();
        }
    }

    /// <summary>特徴ごとの影響度のリストです。</summary>
    public class SummarizedFeatureAndScoreListWrapper : SodaIFWrapper
    {
        internal unsafe SummarizedFeatureAndScoreListWrapper(sodacore.SummarizedFeatureAndScoreList_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// A loop over this list needs a ulong counter, for example for (ulong i = 0; i &lt;
        /// list.GetSize(); i++) list.GetAt(i).
        /// </summary>
        public unsafe ulong GetSize()
        {
            return IF<sodacore.SummarizedFeatureAndScoreList_i>()->GetSize();
        }

        public unsafe SummarizedFeatureAndScoreWrapper GetAt(ulong index)
        {
            return new SummarizedFeatureAndScoreWrapper(IF<sodacore.SummarizedFeatureAndScoreList_i>()->GetAt(index));
        }
    }
}
