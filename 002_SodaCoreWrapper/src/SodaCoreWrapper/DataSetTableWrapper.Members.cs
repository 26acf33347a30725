/*
 * Adds readers for a data set table's name, converted to a wrapper string, and its 64-bit ID.
 */
namespace SodaCoreWrapper
{
    public partial class DataSetTableWrapper
    {
        public unsafe CoreStringWrapper GetTableName()
        {
            return CoreStringWrapper.FromString(IF<sodacore.DataSetTable_i>()->GetTableName());
        }

        public unsafe ulong GetTableID()
        {
            return IF<sodacore.DataSetTable_i>()->GetTableID();
        }
    }
}
