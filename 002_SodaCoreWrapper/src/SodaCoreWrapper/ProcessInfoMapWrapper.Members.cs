/*
 * Adds child lookups to the process-info map. GetChildKeyList gives the keys, and GetChildInfo
 * wraps the child for one key in a new ProcessInfoWrapper on each call.
 */
namespace SodaCoreWrapper
{
    public partial class ProcessInfoMapWrapper
    {
        /// <summary>キーの子の処理。</summary>
        public unsafe ProcessInfoWrapper GetChildInfo(long key)
        {
            return new ProcessInfoWrapper(IF<sodacore.ProcessInfoMap_i>()->GetChildInfo(key));
        }

        /// <summary>子の処理のキー。</summary>
        public unsafe SInt64ImmutableListWrapper GetChildKeyList()
        {
            return new SInt64ImmutableListWrapper(IF<sodacore.ProcessInfoMap_i>()->GetChildKeyList());
        }
    }
}
