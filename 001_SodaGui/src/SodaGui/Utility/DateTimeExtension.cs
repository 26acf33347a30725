/*
 * Extension helpers that turn a DateTime into display text for a PredPeriodUnit value or re-parse
 * it through the current culture. They also prepare strings for JSON-sensitive text, Base64 and
 * byte-size limits. Each method stands alone, keeps no shared state and works only on the value
 * passed in.
 */
using Newtonsoft.Json;
using SodaGui.Models;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Threading;

namespace SodaGui.Utility
{
    public static class DateTimeExtension
    {
        // 現在のカルチェのDatetime型を変換 
        public static DateTime ConvertCurrentCultureDatetime(this DateTime target)
        {
            DateTime dresult;
            CultureInfo nowCulture = null;
            // The thread's culture is cloned so that a writable copy can take the localized
            // Gregorian calendar without changing the culture the thread itself uses.
            nowCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            var cal = new GregorianCalendar();
            cal.CalendarType = GregorianCalendarTypes.Localized;
            nowCulture.DateTimeFormat.Calendar = cal;

            // The value round-trips through the "G" pattern, which is date plus time to the
            // second, so any fraction of a second is dropped. The parse uses the thread's current
            // culture, and when it fails dresult stays default(DateTime), i.e. DateTime.MinValue.
            DateTime.TryParse(target.ToString("G", nowCulture), out dresult);
            return dresult;
        }

        /// <summary>
        /// 単位ごとのString種別変換
        /// </summary>
        /// <param name="target"></param>
        /// <param name="unit"></param>
        /// <param name="isLineFeed"></param>
        /// <returns></returns>
        public static string ConvertUnitTypeFormat(this DateTime target, PredPeriodUnit unit, bool isLineFeed = false)
        {
            string exString = string.Empty;

            // The Row unit is not shown as a date: the value from ValueUtility.ConvertTimeValue is
            // followed by two resource strings, and the method returns before any date pattern is
            // chosen.
            if (unit == PredPeriodUnit.Row)
            {
                exString = ValueUtility.ConvertTimeValue(target).ToString() 
                    + Properties.Resources.IDS_TimelineEdit_PredPeriodUnit_RowNum
                    + Properties.Resources.IDS_TimelineEdit_PredPeriodUnit_Row;
                return exString;
            }

            string dispFormatted = string.Empty;
            // Each pattern shows the fields down to the unit. Hour and Minute both show hours and
            // minutes, and isLineFeed only moves the time onto a second line with \n. In custom
            // patterns "/" stands for the culture's date separator, so the output follows the
            // current culture.
            switch (unit)
            {
                case PredPeriodUnit.Year:
                    dispFormatted = "yyyy";
                    break;

                case PredPeriodUnit.Month:
                    dispFormatted = "yyyy/MM";
                    break;

                case PredPeriodUnit.Day:
                    dispFormatted = "yyyy/MM/dd";
                    break;

                case PredPeriodUnit.Hour:
                    if (isLineFeed)
                    {
                        dispFormatted = "yyyy/MM/dd\nHH:mm";
                    }
                    else
                    {
                        dispFormatted = "yyyy/MM/dd HH:mm";
                    }
                    break;

                case PredPeriodUnit.Minute:
                    if (isLineFeed)
                    {
                        dispFormatted = "yyyy/MM/dd\nHH:mm";
                    }
                    else
                    {
                        dispFormatted = "yyyy/MM/dd HH:mm";
                    }
                    break;

                case PredPeriodUnit.Row:
                    dispFormatted = "yyyy/MM"; // Row型で呼び出さないで下さい。
                    break;
            }
            // A unit with no case leaves dispFormatted empty, and an empty format makes
            // DateTime.ToString fall back to the general "G" pattern.
            exString = target.ToString(dispFormatted);
            return exString;
        }

        /// <summary>
        /// Json形式に関わる文字をハイフンに変換する
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static string ConvertJsonFormatChar(this string target)
        {
            var replesenteString = target;
            // Each of these six characters is replaced by '-', one pass per character; for example
            // "{a:b}" becomes "-a-b-". A null target throws on the first Replace.
            var convertTarget = new ReadOnlyCollection<char>(new char[]
            {
                '{', '}', ':', ',', '_', '#'
            });

            foreach (var convertChar in convertTarget)
            {
                replesenteString = replesenteString.Replace(convertChar, '-');
            };

            return replesenteString;
        }

        /// <summary>
        /// Base64変換
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static string ConvertBase64(this string target)
        {
            string base64 = target;
            try
            {
                Encoding enc = Encoding.Default;
                // Encodes the UTF-8 bytes of target, so "abc" (3 bytes) becomes "YWJj". On any
                // exception the message is logged and the input string is returned unchanged.
                base64 = Convert.ToBase64String(Encoding.GetEncoding("utf-8").GetBytes(target));
            }
            catch (Exception e)
            {
                string msg = e.Message ?? string.Empty;
                Logger.Error($"[Error] ConvertBase64 ErrorMessage = '{msg}'");
            }
            return base64;
        }

        /// <summary>
        /// 文字列のByte数を取得する(改行を含む)
        /// </summary>
        /// <param name="target"></param>
        /// <param name="encoding">エンコーディング名</param>
        /// <param name="doBase64">Base64の改行文字を含む場合はtrue</param>
        /// <returns></returns>
        public static int GetEncodedByteCount(this string target, string encoding = "UTF-8", bool doBase64 = false)
        {
            // An unknown encoding name makes Encoding.GetEncoding throw, and nothing here catches
            // it.
            int normal = Encoding.GetEncoding(encoding).GetByteCount(target);

            if (doBase64 == false) return normal;

            // (normal*8+5)/6 is the number of 6-bit characters rounded up, and +3, /4, *4 rounds
            // that up to whole 4-character groups; 10 bytes give 85/6 = 14, then 17/4*4 = 16
            // characters. Two characters are then added per full 76-character line: 100 bytes give
            // 136 characters plus 2 = 138, and exactly 76 characters still count one break.
            var tmp = ((normal * 8 + 5) / 6 + 3) / 4 * 4;

            // 76文字おきの改行文字も含む
            return tmp + (tmp / 76) * 2;
        }
    }
}
