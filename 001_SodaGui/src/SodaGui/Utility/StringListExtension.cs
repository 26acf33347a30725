/*
 * Converts between a sequence of strings and one separator-joined string, with a comma as the
 * default separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SodaGui.Utility
{
    public static class StringListExtension
    {
        /// <summary>
        /// IEnumerable<string>　-> "a,b,c"
        /// </summary>
        public static string MakeConcatedString(this IEnumerable<string> elms, char sep = ',')
        {
            // Null elements are joined as empty text, and the separator is not escaped, so an
            // element that contains it will not split back the same way.
            return string.Join(sep.ToString(), elms);
        }

        /// <summary>
        /// "a,b,c" -> List<string>
        /// </summary>
        public static List<string> MakeListFromSeparatedString(this string concated_str, char sep = ',')
        {
            List<string> result = null;

            // Null or empty input gives an empty list rather than the single empty entry that
            // Split would return. Empty fields are kept, so "a,,b" gives "a", "" and "b".
            if (!string.IsNullOrEmpty(concated_str))
            {
                result = new List<string>(concated_str.Split(sep));
            }
            else
            {
                result = new List<string>();
            }

            return result;
        }
    }
}
