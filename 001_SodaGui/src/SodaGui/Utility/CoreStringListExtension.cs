/*
 * Lets the two core string list wrapper types be turned into List<string> with extension syntax;
 * each overload hands the list to the matching SodaCoreWrapperUtility.ConvertWrapperList overload
 * and returns its result unchanged.
 */
using System.Collections.Generic;
using SodaCoreWrapper;

namespace SodaGui.Utility
{
    /// <summary>
    /// コアの文字列リストを string のリストにする拡張メソッド (SodaCoreWrapperUtility.ConvertWrapperList を呼ぶ)
    /// </summary>
    public static class CoreStringListExtension
    {
        public static List<string> ConvertWrapperList(this CoreStringListWrapper list)
        {
            return SodaCoreWrapperUtility.ConvertWrapperList(list);
        }

        public static List<string> ConvertWrapperList(this CoreStringImmutableListWrapper list)
        {
            return SodaCoreWrapperUtility.ConvertWrapperList(list);
        }
    }
}
