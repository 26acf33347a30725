/*
 * Lists and removes, by position, the data sets stacked in one prediction table. The table comes
 * from DataSetPredictPreprocWrapper.GetDataSetTableForPredict.
 */
namespace SodaCoreWrapper
{
    /// <summary>縦に結合するデータセットの表 (予測用) です。</summary>
    public class DataSetTablePredictWrapper : SodaIFWrapper
    {
        internal unsafe DataSetTablePredictWrapper(sodacore.DataSetTablePredict_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// Untyped constructor for derived classes in the same assembly.
        /// </summary>
        private protected unsafe DataSetTablePredictWrapper(void* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetDataSetCount()
        {
            return IF<sodacore.DataSetTablePredict_i>()->GetDataSetCount();
        }

        public unsafe DataSetWrapper GetDataSetAt(int index)
        {
            return new DataSetWrapper(IF<sodacore.DataSetTablePredict_i>()->GetDataSetAt(index));
        }

        /// <summary>index から count 個のデータセットを外します。</summary>
        public unsafe void RemoveDataSet(int index, int count)
        {
            // For example, index 1 with count 2 removes the data sets at positions 1 and 2. A
            // failed removal throws through the check.
            SodaError.Check(IF<sodacore.DataSetTablePredict_i>()->RemoveDataSet(index, count));
        }
    }
}
