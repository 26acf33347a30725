/*
 * Reads a data set's name, file path, full column list and statistics from the engine. Each result
 * is wrapped anew on every call.
 */
namespace SodaCoreWrapper
{
    public partial class DataSetWrapper
    {
        public unsafe CoreStringWrapper GetName()
        {
            return CoreStringWrapper.FromString(IF<sodacore.DataSet_i>()->GetName());
        }

        public unsafe PathStringWrapper GetDataPath()
        {
            return PathStringWrapper.FromString(IF<sodacore.DataSet_i>()->GetDataPath());
        }

        /// <summary>すべての列。</summary>
        public unsafe ColumnListWrapper GetAllColumnList()
        {
            return new ColumnListWrapper(IF<sodacore.DataSet_i>()->GetAllColumnList());
        }

        /// <summary>データセットの統計 (すべての列)。</summary>
        public unsafe DataSetStatisticsWrapper GetDataSetStat()
        {
            // These statistics cover every column, unlike the training statistics, which keep only
            // the columns in use.
            return new DataSetStatisticsWrapper(IF<sodacore.DataSet_i>()->GetDataSetStat());
        }
    }
}
