/*
 * String helpers for display and for data grid column headers: replacing line breaks, counting a
 * character, shortening the middle of long text, and escaping characters a grid header cannot
 * take. MakeBracketsUnifiedString and EscapeCharsForDataGridColumnHeader both pass every character
 * through EscapeDataGridSpecialChar. That method maps dots, slashes and round brackets to
 * look-alike characters and the other brackets to full width through FullWidenBrackets. The
 * bracket method also tracks open brackets with GetCounterPartBrackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;

namespace SodaGui.Utility
{
    public static class StringExtension
    {
        /// <summary>
        /// 括弧を全角半角で統一し、二番目に記述されるものを一番目に記述されるものに自動修正するメソッド
        /// 例 ( # ) (snow vs rain) (ice cream) --> ( # ) (snow vs rain) (ice cream)
        /// </summary>
        public static string MakeBracketsUnifiedString(this string target)
        {
            // Each character is escaped before anything else. An opening bracket pushes its pair
            // of closers, same width first and other width second. Any other character is compared
            // only with the top of the stack: the same-width closer pops it, the other-width
            // closer is rewritten to the same-width one and pops it, and anything else is appended
            // unchanged. For example "{b}" escapes to '｛' (pushing '｝'), then 'b', then '｝', which
            // pops, giving "｛b｝"; "(x)" gives "⦗x⦘". A null target throws.
            var str = new StringBuilder();
            var brackets_rit_stack = new List<Tuple<char, char>>();
            foreach (var char_in_arywd in target)
            {
                var ch = EscapeDataGridSpecialChar(char_in_arywd);

                var rit_bracket = GetCounterPartBrackets(ch);
                if (rit_bracket != null)
                {
                    brackets_rit_stack.Add(rit_bracket); // 括弧の反対値をスタックに積む
                }
                else
                {
                    var stack_cnt = brackets_rit_stack.Count;
                    if (stack_cnt > 0)
                    {
                        var last_idx = stack_cnt - 1;
                        var last = brackets_rit_stack[last_idx];
                        if (last.Item1 == ch)
                        {
                            brackets_rit_stack.RemoveAt(last_idx);
                        }
                        else if (last.Item2 == ch)
                        {
                            ch = last.Item1;
                            brackets_rit_stack.RemoveAt(last_idx);
                        }
                    }
                }

                str.Append(ch);
            }
            
            return str.ToString();
        }

        /// <summary>
        /// 改行をスペースに置換する
        /// </summary>
        public static string ConvertLineCodeSpace(this string target)
        {
            var dispStr = target;
            if (dispStr == null) return dispStr;
            // CR+LF is replaced before lone LF and CR so that a Windows line break becomes one
            // space. "a\r\nb" gives "a b", whereas handling LF first would leave "a\r b" and then
            // "a  b".
            if (dispStr.Contains("\r\n"))
            {
                dispStr = dispStr.Replace("\r\n", " "); // CR+LF をスペースに置換
            }

            if (dispStr.Contains("\n"))
            {
                dispStr = dispStr.Replace("\n", " "); // LF をスペースに置換
            }

            if (dispStr.Contains("\r"))
            {
                dispStr = dispStr.Replace("\r", " "); // CR をスペースに置換
            }

            return dispStr;
        }

        /// <summary>
        /// 特定の文字の個数を返す
        /// </summary>
        public static int CoutOfChar(this string target, char character)
        {
            // Counts by removing every occurrence and comparing lengths: "a,b,c" with ',' gives 5
            // - 3 = 2. A null target throws.
            return target.Length - target.Replace(character.ToString(), "").Length;
        }

        /// <summary>
        /// 任意の文字数以上の場合に、必要な文字数を両端に残して、その間を "..." で省略する拡張メソッド
        /// </summary>
        public static string ShortenMid(this string target, int displayLength = 9)
        {
            // Only strings longer than twice displayLength are shortened. With the default of 9,
            // an 18-character string is returned as is, and a 30-character string becomes its
            // first 9 characters, "..." and its last 9, 21 characters in all.
            if (target.Length > displayLength * 2)
            {
                target = target.Substring(0, displayLength) + "..." + target.Substring(target.Length - displayLength, displayLength);
            }

            return target;
        }

        #region private function

        // 相方の括弧タプル(半角と全角)を返す、相方がなければnull
        private static Tuple<char, char> GetCounterPartBrackets(char ch)
        {
            // For the four opening bracket kinds in half and full width, returns (closer of the
            // same width, closer of the other width); any other character returns null.
            Tuple<char, char> brackets_rit = null;

            switch (ch)
            {
                case '(':
                    brackets_rit = Tuple.Create(')', '）');
                    break;

                case '（':
                    brackets_rit = Tuple.Create('）', ')');
                    break;

                case '{':
                    brackets_rit = Tuple.Create('}', '｝');
                    break;

                case '｛':
                    brackets_rit = Tuple.Create('｝', '}');
                    break;

                case '[':
                    brackets_rit = Tuple.Create(']', '］');
                    break;

                case '［':
                    brackets_rit = Tuple.Create('］', ']');
                    break;

                case '<':
                    brackets_rit = Tuple.Create('>', '＞');
                    break;

                case '＜':
                    brackets_rit = Tuple.Create('＞', '>');
                    break;
            }

            return brackets_rit;
        }

        /// <summary>
        /// eliteのgridの見出し作成のために特殊文字をエスケープする
        /// </summary>
        public static string EscapeCharsForDataGridColumnHeader(this string target)
        {
            StringBuilder builder = new StringBuilder();
            // Escapes each character on its own with EscapeDataGridSpecialChar and appends it in
            // order; no bracket matching is done here.
            target.ForEachX(ch =>
            {
                builder.Append(EscapeDataGridSpecialChar(ch));
            });
            return builder.ToString();
        }

        // eliteのデータグリッドで設定エラーにならないようにエスケープする
        private static char EscapeDataGridSpecialChar(char ch)
        {
            var sch = ch;
            // Dots, slashes and round brackets get the look-alike code points noted beside them;
            // every other character goes through FullWidenBrackets.
            switch (ch)
            {
                case '.':
                    sch = '․';  // U+2024;
                    break;
                case '/':
                    sch = '⁄';  // U+2044
                    break;
                case '(':
                    sch = '⦗';  // U+2997
                    break;
                case ')':
                    sch = '⦘';   // U+2998
                    break;
                default:
                    sch = FullWidenBrackets(ch);
                    break;
            }
            return sch;
        }

        // 括弧を全角に変換する
        private static char FullWidenBrackets(char ch)
        {
            var sch = ch;
            // Maps the eight half-width bracket characters to their full-width forms and returns
            // any other character unchanged.
            switch (ch)
            {
                case '(':
                    sch = '（';  // U+FF08
                    break;
                case '{':
                    sch = '｛';  // U+FF5B
                    break;
                case '[':
                    sch = '［';  // U+FF3B
                    break;
                case '<':
                    sch = '＜';  // U+FF1C
                    break;
                case ')':
                    sch = '）';   // U+FF09
                    break;
                case '}':
                    sch = '｝';  // U+FF5D
                    break;
                case ']':
                    sch = '］';  // U+FF3D
                    break;
                case '>':
                    sch = '＞';   // U+FF1E
                    break;
            }
            return sch;
        }

        #endregion
    }
}
