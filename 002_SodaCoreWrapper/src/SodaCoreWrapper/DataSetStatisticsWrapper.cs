/*
 * Reads the statistics of a training data set: the source column names, the columns in use and the
 * full column list, the target column and its positive value, and how the data set was assembled.
 * Results that may be absent come back as null instead of as a wrapper around a null pointer.
 */
namespace SodaCoreWrapper
{
    /// <summary>学習データの統計 (使う列, 目的変数, 組み立て方) です。</summary>
    public class DataSetStatisticsWrapper : SodaIFWrapper
    {
        internal unsafe DataSetStatisticsWrapper(sodacore.DataSetStatistics_i* pIF)
            : base(pIF)
        {
        }

        private unsafe sodacore.DataSetStatistics_i* Stat => IF<sodacore.DataSetStatistics_i>();

        /// <summary>元データの列名。</summary>
        public unsafe CoreStringListWrapper GetColumnHeaders()
        {
            return new CoreStringListWrapper(Stat->GetColumnHeaders());
        }

        /// <summary>使う列 (目的変数を含む)。</summary>
        public unsafe ColumnListWrapper GetColumnList()
        {
            return new ColumnListWrapper(Stat->GetColumnList());
        }

        /// <summary>元データのすべての列。</summary>
        public unsafe ColumnListWrapper GetColumnListForIdMap()
        {
            return new ColumnListWrapper(Stat->GetColumnListForIdMap());
        }

        public unsafe ColumnWrapper GetTargetColumn()
        {
            // A null engine pointer maps to null rather than to an empty wrapper.
            var p = Stat->GetTargetColumn();
            return p == null ? null : new ColumnWrapper(p);
        }

        /// <summary>2 値分類の正例の値。</summary>
        public unsafe CoreStringWrapper GetTargetValue()
        {
            return CoreStringWrapper.FromString(Stat->GetTargetValue());
        }

        public unsafe DataSetConcatInfoWrapper GetDataSetConcatInfo()
        {
            var p = Stat->GetDataSetConcatInfo();
            return p == null ? null : new DataSetConcatInfoWrapper(p);
        }

        /// <summary>
        /// The concat info read and written here is the kind
        /// DataSetPredictPreprocWrapper.Initialize takes to rebuild the training tables. A null
        /// value is passed as a null pointer.
        /// </summary>
        public unsafe void SetDataSetConcatInfo(DataSetConcatInfoWrapper info)
        {
            Stat->SetDataSetConcatInfo(info == null ? null : (sodacore.DataSetConcatInfo_i*)info.m_pIF);
        }
    }
}
