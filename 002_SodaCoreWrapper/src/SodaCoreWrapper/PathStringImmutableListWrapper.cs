/*
 * Read-only view of an engine list of path strings, read by size and index or copied whole into a
 * List<string> by ToStringList.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>エンジンのパス文字列リスト (読み取り専用) です。</summary>
    public class PathStringImmutableListWrapper : SodaIFWrapper
    {
        internal unsafe PathStringImmutableListWrapper(sodacore.PathStringImmutableList_i* pIF)
            : base(pIF)
        {
        }

        private protected unsafe PathStringImmutableListWrapper(void* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetSize()
        {
            return IF<sodacore.PathStringImmutableList_i>()->GetSize();
        }

        public unsafe PathStringWrapper GetAt(int index)
        {
            // Each call builds a new wrapper around the element the engine returns for that index.
            return new PathStringWrapper(IF<sodacore.PathStringImmutableList_i>()->GetAt(index));
        }

        /// <summary>string のリストにします。</summary>
        public unsafe List<string> ToStringList()
        {
            var p = IF<sodacore.PathStringImmutableList_i>();
            var rc = new List<string>();
            // The size is read once, and a size of 0 gives an empty list.
            int cnt = p->GetSize();
            for (int i = 0; i < cnt; i++)
            {
                // GetStrAt yields the plain string, so no wrapper is made per item.
                rc.Add(p->GetStrAt(i));
            }
            return rc;
        }
    }
}
