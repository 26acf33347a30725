/*
 * Wraps three read-only native collections: a list of int, a list of 64-bit integers and an
 * int-keyed string map. Each wrapper reads through its interface on every call. Both lists can
 * also be copied whole by ToList, and the map's keys come back as an int list wrapper.
 */
using System.Collections.Generic;

namespace SodaCoreWrapper
{
    /// <summary>整数のリスト (読み取り専用) です。</summary>
    public class SIntImmutableListWrapper : SodaIFWrapper
    {
        internal unsafe SIntImmutableListWrapper(sodacore.SIntImmutableList_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetSize()
        {
            return IF<sodacore.SIntImmutableList_i>()->GetSize();
        }

        public unsafe int GetAt(int index)
        {
            return IF<sodacore.SIntImmutableList_i>()->GetAt(index);
        }

        public unsafe List<long> ToList()
        {
            // Each value is widened to long, so both list types return List<long>. For example,
            // [1, -2] becomes [1L, -2L].
            return IF<sodacore.SIntImmutableList_i>()->ToList().ConvertAll(v => (long)v);
        }
    }

    /// <summary>64 ビット整数のリスト (読み取り専用) です。</summary>
    public class SInt64ImmutableListWrapper : SodaIFWrapper
    {
        internal unsafe SInt64ImmutableListWrapper(sodacore.SInt64ImmutableList_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetSize()
        {
            return IF<sodacore.SInt64ImmutableList_i>()->GetSize();
        }

        public unsafe long GetAt(int index)
        {
            return IF<sodacore.SInt64ImmutableList_i>()->GetAt(index);
        }

        public unsafe List<long> ToList()
        {
            return IF<sodacore.SInt64ImmutableList_i>()->ToList();
        }
    }

    /// <summary>整数から文字列への対応です。</summary>
    public class SIntCoreStringMapWrapper : SodaIFWrapper
    {
        internal unsafe SIntCoreStringMapWrapper(sodacore.SIntCoreStringMap_i* pIF)
            : base(pIF)
        {
        }

        public unsafe int GetSize()
        {
            return IF<sodacore.SIntCoreStringMap_i>()->GetSize();
        }

        public unsafe SIntImmutableListWrapper GetKeyList()
        {
            // The keys come back as an SIntImmutableListWrapper and can be read by GetSize and
            // GetAt, or by ToList.
            return new SIntImmutableListWrapper(IF<sodacore.SIntCoreStringMap_i>()->GetKeyList());
        }

        /// <summary>キーの値。なければ null。</summary>
        public unsafe CoreStringWrapper GetValue(int key)
        {
            var p = IF<sodacore.SIntCoreStringMap_i>()->GetValue(key);
            // A missing key gives a null pointer, which is returned as null rather than wrapped.
            return p == null ? null : new CoreStringWrapper(p);
        }
    }
}
