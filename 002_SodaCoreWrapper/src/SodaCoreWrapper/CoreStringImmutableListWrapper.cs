/*
 * Wraps a read-only native string list; it returns element wrappers by index and converts the list
 * to a managed List<string>.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>エンジンの文字列リスト (読み取り専用) です。</summary>
    public class CoreStringImmutableListWrapper : SodaIFWrapper
    {
        internal unsafe CoreStringImmutableListWrapper(sodacore.CoreStringImmutableList_i* pIF)
            : base(pIF)
        {
        }

        /// <summary>
        /// The void-pointer constructor lets derived list wrappers pass their own interface
        /// pointers.
        /// </summary>
        private protected unsafe CoreStringImmutableListWrapper(void* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetSize()
        {
            return IF<sodacore.CoreStringImmutableList_i>()->GetSize();
        }

        public unsafe CoreStringWrapper GetAt(int index)
        {
            return new CoreStringWrapper(IF<sodacore.CoreStringImmutableList_i>()->GetAt(index));
        }

        /// <summary>string のリストにします。</summary>
        public unsafe List<string> ToStringList()
        {
            // The typed pointer is fetched once, and GetStrAt reads each element as a plain
            // string, so no CoreStringWrapper is made per item.
            var p = IF<sodacore.CoreStringImmutableList_i>();
            var rc = new List<string>();
            // An empty native list gives an empty List<string>.
            int cnt = p->GetSize();
            for (int i = 0; i < cnt; i++)
            {
                rc.Add(p->GetStrAt(i));
            }
            return rc;
        }

        /// <summary>string のリストにします (ToStringList と同じ)。</summary>
        public List<string> ConvertWrapperList()
        {
            return ToStringList();
        }
    }
}
