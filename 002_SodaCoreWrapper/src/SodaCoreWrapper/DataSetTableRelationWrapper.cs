/*
 * Wraps a relation between data set tables and exposes no members beyond the engine pointer.
 */
namespace SodaCoreWrapper
{
    /// <summary>データセットの表どうしの結合の関係です。</summary>
    public class DataSetTableRelationWrapper : SodaIFWrapper
    {
        internal unsafe DataSetTableRelationWrapper(sodacore.DataSetTableRelation_i* pIF)
            : base(pIF)
        {
        }
    }
}
