namespace SodaCoreWrapper
{
    /// <summary>予測対象との関連度 (相関) を計算し直して列の統計に反映する計算コンテキストです。</summary>
    public partial class CorrelationCalcCtxWrapper : SodaIFWrapper
    {
        internal unsafe CorrelationCalcCtxWrapper(sodacore.CorrelationCalcCtx_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.CorrelationCalcCtx_i* Ctx => IF<sodacore.CorrelationCalcCtx_i>();

        /// <summary>列リストの各列と予測対象の列との関連度を、列リストのデータファイルから計算します (列の統計はまだ変えません)。</summary>
        public unsafe void CalucCorrelationScore(ColumnWrapper targetColumn, ColumnListWrapper columnList)
        {
            SodaError.Check(Ctx->CalucCorrelationScore((sodacore.Column_i*)targetColumn.m_pIF, (sodacore.ColumnList_i*)columnList.m_pIF));
        }

        /// <summary>計算した関連度を列リストの各列の統計に反映します。</summary>
        public unsafe void CommitUpdatedScore(ColumnListWrapper columnList)
        {
            SodaError.Check(Ctx->CommitUpdatedScore((sodacore.ColumnList_i*)columnList.m_pIF));
        }
    }
}
