/*
 * Builds a name that does not clash with any existing name by appending or increasing a numeric
 * suffix after the last hyphen. It repeats until the candidate is absent from the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace SodaGui.Utility
{
    /// <summary>
    /// 字符串工具类
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// 获取在已存在的目标之中唯一的名称（不改变源数据）
        /// </summary>
        /// <param name="orgName">原始的名称</param>
        /// <param name="existItemNames">目标列表</param>
        /// <returns>在已存在的目标之中唯一的名称</returns>
        public static string GetUniqueName(string orgName, IEnumerable<string> existItemNames)
        {
            // With a null or empty list there is nothing to clash with, so the name comes back
            // unchanged.
            if (existItemNames == null || (!existItemNames.Any()))
            {
                return orgName;
            }

            string uniqueName = orgName;
            while (existItemNames.Contains(uniqueName))
            {
                bool hasNbr = false;
                string nbrStr = string.Empty;
                int idxOfSpliteChar = uniqueName.LastIndexOf('-');
                if (idxOfSpliteChar >= 0)
                {
                    nbrStr = uniqueName.Substring(idxOfSpliteChar + 1);
                    if (nbrStr.Length > 0)
                    {
                        // A suffix counts as numbered if it holds any digit at all, not only if it
                        // is all digits.
                        hasNbr = nbrStr.Any(code => char.IsDigit(code));
                    }
                }

                string orgUName = string.Empty;
                int nbrValue = 1;
                if (hasNbr)
                {
                    orgUName = uniqueName.Substring(0, idxOfSpliteChar);
                    // Example: with "a-1x", the suffix contains a digit but does not parse, so the
                    // candidate becomes "a-1". A non-digit suffix such as "a-b" instead gives
                    // "a-b-1".
                    if (int.TryParse(nbrStr, out nbrValue))
                    {
                        nbrValue += 1;
                    }
                    else
                    {
                        nbrValue = 1;
                    }
                }
                else
                {
                    orgUName = uniqueName;
                    nbrValue = 1;
                }

                // Example: for "a" with ["a","a-1"], the first pass gives "a-1", which clashes,
                // and the second gives "a-2".
                uniqueName = $"{orgUName}-{nbrValue}";
            }

            return uniqueName;
        }
    }
}
