/*
 * Computes the correlation between each listed column and a target column in native code, then
 * commits the results into the column statistics, so CalucCorrelationScore precedes
 * CommitUpdatedScore on the same list.
 */
namespace SodaCoreWrapper
{
    /// <summary>各列と目的変数との相関を計算し直します。</summary>
    public class CorrelationCalcCtxWrapper : SodaIFWrapper
    {
        internal unsafe CorrelationCalcCtxWrapper(sodacore.CorrelationCalcCtx_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>列リストのデータファイルを読み、各列と targetColumn との相関を計算します。</summary>
        public unsafe void CalucCorrelationScore(ColumnWrapper targetColumn, ColumnListWrapper columnList)
        {
            // A null target or list reaches native code as a null pointer instead of being
            // rejected here, and the native status goes through SodaError.Check.
            SodaError.Check(IF<sodacore.CorrelationCalcCtx_i>()->CalucCorrelationScore(
                targetColumn == null ? null : (sodacore.Column_i*)targetColumn.m_pIF, columnList == null ? null : (sodacore.ColumnList_i*)columnList.m_pIF));
        }

        /// <summary>計算した相関を列の統計に入れます。</summary>
        public unsafe void CommitUpdatedScore(ColumnListWrapper columnList)
        {
            // columnList is dereferenced with no null test, so callers must pass a non-null list.
            IF<sodacore.CorrelationCalcCtx_i>()->CommitUpdatedScore((sodacore.ColumnList_i*)columnList.m_pIF);
        }
    }
}
