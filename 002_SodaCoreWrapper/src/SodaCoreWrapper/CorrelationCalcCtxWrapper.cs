namespace SodaCoreWrapper
{
    /// <summary>列の目的変数との相関 (関連度) を計算し、列一覧に反映します。</summary>
    public class CorrelationCalcCtxWrapper : SodaIFWrapper
    {
        internal unsafe CorrelationCalcCtxWrapper(sodacore.CorrelationCalcCtx_i* pIF)
            : base(pIF)
        {
        }

        public unsafe void CalucCorrelationScore(ColumnWrapper targetColumn, ColumnListWrapper columnList)
        {
            SodaError.Check(IF<sodacore.CorrelationCalcCtx_i>()->CalucCorrelationScore((sodacore.Column_i*)targetColumn.m_pIF, (sodacore.ColumnList_i*)columnList.m_pIF));
        }

        public unsafe void CommitUpdatedScore(ColumnListWrapper columnList)
        {
            SodaError.Check(IF<sodacore.CorrelationCalcCtx_i>()->CommitUpdatedScore((sodacore.ColumnList_i*)columnList.m_pIF));
        }
    }
}
