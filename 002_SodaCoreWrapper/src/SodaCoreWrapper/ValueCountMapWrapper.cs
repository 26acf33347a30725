/*
 * Lets a caller read how many rows hold each distinct value: GetKeyList returns the values, and
 * GetValue looks up the count for one of them.
 */
namespace SodaCoreWrapper
{
    /// <summary>値ごとの件数です (件数の多い順)。</summary>
    public class ValueCountMapWrapper : SodaIFWrapper
    {
        internal unsafe ValueCountMapWrapper(sodacore.ValueCountMap_i* pIF)
            : base(pIF)
        {
        }

        public unsafe CoreStringListWrapper GetKeyList()
        {
            return new CoreStringListWrapper(IF<sodacore.ValueCountMap_i>()->GetKeyList());
        }

        /// <summary>値の件数 (ない値は 0)。</summary>
        public unsafe long GetValue(CoreStringWrapper key)
        {
            // key must not be null, because GetStr is called on it directly.
            return IF<sodacore.ValueCountMap_i>()->GetValue(key.GetStr());
        }
    }
}
