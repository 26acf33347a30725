/*
 * Wraps a native column list, with lookups by index, id and name, insertion, and a copy into a
 * managed list. A lookup by id or name turns a null native result into null, while GetAt always
 * builds a wrapper.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>列のリストです。</summary>
    public class ColumnListWrapper : SodaIFWrapper
    {
        internal unsafe ColumnListWrapper(sodacore.ColumnList_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetSize()
        {
            return IF<sodacore.ColumnList_i>()->GetSize();
        }

        public unsafe ColumnWrapper GetAt(int index)
        {
            return new ColumnWrapper(IF<sodacore.ColumnList_i>()->GetAt(index));
        }

        /// <summary>列 ID の列。なければ null。</summary>
        public unsafe ColumnWrapper GetByColumnId(int columnId)
        {
            var p = IF<sodacore.ColumnList_i>()->GetByColumnId(columnId);
            return p == null ? null : new ColumnWrapper(p);
        }

        /// <summary>列名の列。なければ null。</summary>
        public unsafe ColumnWrapper GetByName(CoreStringWrapper name)
        {
            // name must not be null, because GetStr is called on it directly.
            var p = IF<sodacore.ColumnList_i>()->GetByName(name.GetStr());
            return p == null ? null : new ColumnWrapper(p);
        }

        public unsafe void InsertAt(int index, ColumnWrapper column)
        {
            // The native return code goes to SodaError.Check instead of being returned to the
            // caller.
            SodaError.Check(IF<sodacore.ColumnList_i>()->InsertAt(index, (sodacore.Column_i*)column.m_pIF));
        }

        public List<ColumnWrapper> ToList()
        {
            var rc = new List<ColumnWrapper>();
            // The size is read once, so the copy reflects the column count when the loop starts;
            // each element is a new wrapper built by GetAt.
            int cnt = GetSize();
            for (int i = 0; i < cnt; i++)
            {
                rc.Add(GetAt(i));
            }
            return rc;
        }
    }
}
