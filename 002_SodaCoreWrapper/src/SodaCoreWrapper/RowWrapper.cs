/*
 * Wraps one native row. Values are read by column index, and each GetColumnValue call wraps the
 * value in a new CoreStringWrapper.
 */
namespace SodaCoreWrapper
{
    /// <summary>データの 1 行です。</summary>
    public class RowWrapper : SodaIFWrapper
    {
        internal unsafe RowWrapper(sodacore.Row_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetColumnCount()
        {
            return IF<sodacore.Row_i>()->GetColumnCount();
        }

        public unsafe CoreStringWrapper GetColumnValue(int index)
        {
            return new CoreStringWrapper(IF<sodacore.Row_i>()->GetColumnValue(index));
        }
    }
}
