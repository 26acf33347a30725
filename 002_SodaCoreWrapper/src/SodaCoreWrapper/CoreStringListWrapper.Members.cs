/*
 * Factory methods that build native string lists and path lists from managed string lists through
 * sodacore.Native.New.
 */
using System.Collections.Generic;
using System.Linq;

namespace SodaCoreWrapper
{
    public partial class CoreStringListWrapper
    {
        /// <summary>文字列のリストから作ります。</summary>
        public static unsafe CoreStringListWrapper FromStringList(List<string> list)
        {
            // The input is copied into a new List before it goes to the engine, so later changes
            // to the caller's list are not seen; a null list throws ArgumentNullException.
            return new CoreStringListWrapper(sodacore.Native.New<sodacore.CoreStringList_i>(new List<string>(list)));
        }

        /// <summary>CoreStringWrapper のリストから作ります。</summary>
        public static CoreStringListWrapper FromList(List<CoreStringWrapper> list)
        {
            // A null wrapper entry becomes a null string in the list.
            return FromStringList(list.Select(s => s?.GetStr()).ToList());
        }
    }

    public partial class PathStringListWrapper
    {
        /// <summary>パス文字列のリストから作ります。</summary>
        public static unsafe PathStringListWrapper FromStringList(List<string> list)
        {
            return new PathStringListWrapper(sodacore.Native.New<sodacore.PathStringList_i>(new List<string>(list)));
        }
    }
}
