namespace SodaCoreWrapper
{
    /// <summary>予測用に結合するデータセットの表です。</summary>
    public class DataSetTablePredictWrapper : SodaIFWrapper
    {
        internal unsafe DataSetTablePredictWrapper(sodacore.DataSetTablePredict_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe DataSetTablePredictWrapper(void* pIF)
            : base(pIF)
        {
        }
    }
}
