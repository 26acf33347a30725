/*
 * Converts numbers and dates to and from the display and storage forms used across the GUI. The
 * string helpers pick precision and sign by magnitude, and fall back to a localized not-a-number
 * text or an empty string instead of throwing. The date helpers move between DateTime and either a
 * count of whole minutes or Unix seconds. The period helpers add or measure spans in the unit
 * chosen by PredPeriodUnit. Smaller helpers give digit counts for axis labels and the display's
 * DPI scale.
 */
using System;
using System.Windows;
using System.Windows.Media;
using SodaGui.Models;

namespace SodaGui.Utility
{
    /// <summary>
    /// Utility class for value
    /// </summary>
    public static class ValueUtility
    {
        /// <summary>
        /// Value to string
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="format">format</param>
        /// <returns>value format</returns>
        public static string ToString(double value, string format = null)
        {
            string ret = string.Empty;

            try
            {
                // NaN and both infinities share the localized not-a-number text, so the format is
                // never applied to them.
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    ret = Properties.Resources.IDS_Value_NaN;
                }
                else if (!string.IsNullOrEmpty(format))
                {
                    // format is a composite format such as "{0:P2}", not a bare specifier; a
                    // malformed one throws FormatException, which the catch below turns into an
                    // empty string.
                    ret = String.Format(format, value);
                }
                else
                {
                    // Without a format, the current culture's default double text is used.
                    ret = value.ToString();
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                ret = string.Empty;
            }

            return ret;
        }

        public static string GetSymbolStringVal(double val, bool isPercent)
        {
            string strVal = string.Empty;
            // Only NaN is caught here; infinities pass on to the formatting below.
            if (double.IsNaN(val)) { return Properties.Resources.IDS_Value_NaN; }

            if (val < 0)
            {
                // Negative values already carry their minus sign from formatting, so no symbol is
                // added.
                strVal = isPercent ? string.Format(ToString(val, "{0:P2}")) : PredaValueToString(val);
            }
            else
            {
                // Zero and positive values get an explicit plus: 0 becomes "+0.00000", and 0.1234
                // with isPercent becomes a plus sign followed by its P2 text for 12.34 percent.
                strVal = isPercent ? string.Format("{0}{1}", '+', ToString(val, "{0:P2}")) : string.Format("{0}{1}", '+', PredaValueToString(val));
            }

            return strVal;
        }

        /// <summary>
        /// Preda value to string
        /// </summary>
        /// <param name="vlaue">vlaue</param>
        /// <returns>string value</returns>
        public static string PredaValueToString(this double value)
        {
            string ret = string.Empty;

            try
            {
                // The magnitude is formatted and the sign is re-added afterwards, so the precision
                // thresholds act the same on both sides of zero.
                bool bIsMinus = (0 > value) ? true : false;
                double absVlaue = Math.Abs(value);

                // Larger magnitudes get fewer decimals: 123.456 gives "123.5", 5.678 gives "5.68",
                // 0.5 gives "0.500", 0.05 gives "0.0500" and 0.001234 gives "0.00123".
                if (100 <= absVlaue)
                {
                    ret = string.Format("{0:F1}", absVlaue);
                }
                else if (1 <= absVlaue)
                {
                    ret = string.Format("{0:F2}", absVlaue);
                }
                else if (0.1 <= absVlaue)
                {
                    ret = string.Format("{0:F3}", absVlaue);
                }
                else if (0.01 <= absVlaue)
                {
                    ret = string.Format("{0:F4}", absVlaue);
                }
                else
                {
                    ret = string.Format("{0:F5}", absVlaue);
                }

                if (bIsMinus)
                {
                    // A negative value too small to show keeps its sign, so -0.000001 gives
                    // "-0.00000".
                    ret = ret.Insert(0, "-");
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                ret = string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// Value truncate 0
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>value string data</returns>
        public static string ValueToStringWithTruncateZero(double value)
        {
            string strData = "";
            // Four decimals are fixed first, then trailing zeros and a bare trailing point are
            // removed: 2.5 goes "2.5000" to "2.5", and 3 goes "3.0000", then "3.", then "3".
            strData = value.ToString("F4");
            strData = strData.TrimEnd('0');
            strData = strData.TrimEnd('.');
            return strData;
        }

        /// <summary>
        /// Axis label digit
        /// </summary>
        /// <param name="num">target digit num</param>
        /// <returns>label digit</returns>
        public static int CalcDigit(int num)
        {
            if (num != 0)
            {
                // For a positive num this is its count of decimal digits: 999 has a Log10 of about
                // 2.9996, truncated to 2, giving 3, while 1000 gives 4.
                int ret = ((int)System.Math.Log10(Convert.ToDouble(num))) + 1;
                return (ret);
            }

            // Zero is given one digit, since Log10(0) is negative infinity.
            return (1);
        }

        /// <summary>
        /// Value conversion datetime
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>datetime</returns>
        public static DateTime ConvertDateTimeFromSecValue(double value)
        {
            // The value is read as a count of minutes, not seconds, from the start of year 1: 1.5
            // becomes 900,000,000 ticks, 00:01:30 on 1 January of year 1, before the culture
            // conversion.
            return (new DateTime((long)(value * System.TimeSpan.FromMinutes(1).Ticks))).ConvertCurrentCultureDatetime();
        }

        /// <summary>
        /// Convert pred time
        /// </summary>
        /// <param name="dt">target datetime</param>
        /// <returns>converted datetime value</returns>
        public static double ConvertTimeValue(this DateTime dt)
        {
            // Both operands are long, so the division truncates to whole minutes before widening
            // to double; seconds are lost, and multiplying the result back by ticks per minute
            // gives the start of that minute.
            return dt.Ticks / System.TimeSpan.FromMinutes(1).Ticks;
        }

        /// <summary>
        /// Convert unit time seconds
        /// </summary>
        /// <param name="dt">target datetime</param>
        /// <returns>converted seconds value</returns>
        public static long ConvertUnixTimeSeconds(DateTime dt)
        {
            // The DateTimeOffset constructor applies the local offset to Local and Unspecified
            // kinds and a zero offset to Utc, so an Unspecified time is read as local time.
            DateTimeOffset dto = new DateTimeOffset(dt);
            return dto.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Pred period add timeunit date
        /// </summary>
        /// <param name="predPeriod">pred period</param>
        /// <param name="addValue">add target data</param>
        /// <param name="baseDatetime">base datetime</param>
        /// <returns>datetime</returns>
        public static DateTime GetAddTimeUnitDate(PredPeriodUnit predPeriod, int addValue, DateTime baseDatetime)
        {
            DateTime retDatetime = new DateTime();

            switch (predPeriod)
            {
                case PredPeriodUnit.Year:
                    retDatetime = baseDatetime.AddYears(addValue);
                    break;
                case PredPeriodUnit.Month:
                    // AddMonths clamps the day to the target month's length, so 31 January plus
                    // one month lands on 28 or 29 February.
                    retDatetime = baseDatetime.AddMonths(addValue);
                    break;
                case PredPeriodUnit.Day:
                    retDatetime = baseDatetime.AddDays(addValue);
                    break;
                case PredPeriodUnit.Hour:
                    retDatetime = baseDatetime.AddHours(addValue);
                    break;
                case PredPeriodUnit.Minute:
                    retDatetime = baseDatetime.AddMinutes(addValue);
                    break;
                // Row advances in minutes, one minute per row, the same as Minute.
                case PredPeriodUnit.Row:
                    retDatetime = baseDatetime.AddMinutes(addValue);
                    break;
                // An unlisted unit returns the default DateTime, midnight on 1 January of year 1,
                // not baseDatetime.
                default:
                    break;
            }

            return retDatetime;
        }

        /// <summary>
        /// Pred period diffrence date
        /// </summary>
        /// <param name="predPeriod">pred period</param>
        /// <param name="startDate">start date</param>
        /// <param name="endDate">end date</param>
        /// <returns>diffrence time count</returns>
        public static int GetDiffTimeUnitDate(PredPeriodUnit predPeriod, DateTime startDate, DateTime endDate)
        {
            int retVal = 0;

            // An empty or reversed range yields 0 for every unit.
            if (startDate < endDate)
            {
                switch (predPeriod)
                {
                    case PredPeriodUnit.Year:
                        // Only the calendar years are compared, so 31 December of one year to 1
                        // January of the next gives 1.
                        retVal = endDate.Year - startDate.Year;
                        break;
                    case PredPeriodUnit.Month:
                        retVal = GetDiffMonths(startDate, endDate);
                        break;
                    case PredPeriodUnit.Day:
                        // The casts truncate, so a span of 1 day 23 hours counts as 1 day.
                        retVal = (int)(endDate - startDate).TotalDays;
                        break;
                    case PredPeriodUnit.Hour:
                        retVal = (int)(endDate - startDate).TotalHours;
                        break;
                    case PredPeriodUnit.Minute:
                        retVal = (int)(endDate - startDate).TotalMinutes;
                        break;
                    // Row and any other unit are not measured and give 0.
                    default:
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Difference months
        /// </summary>
        /// <param name="startDate">start date</param>
        /// <param name="endDate">end date</param>
        /// <returns>difference months value</returns>
        public static int GetDiffMonths(DateTime startDate, DateTime endDate)
        {
            int retVal = 0;

            if (startDate < endDate)
            {
                // Starts from the raw month difference, then drops one when the end day falls
                // short of the start day; time of day is not compared.
                retVal = (endDate.Year - startDate.Year) * 12 + (endDate.Month - startDate.Month);

                if (startDate.Day > endDate.Day)
                {
                    // An end date on the last day of its month keeps the full month: 31 January to
                    // 28 February in a non-leap year stays 1, while 15 January to 10 February
                    // drops to 0.
                    if (!(endDate.Day == DateTime.DaysInMonth(endDate.Year, endDate.Month) && endDate.Day <= startDate.Day))
                    {
                        retVal--;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Get unit string
        /// </summary>
        /// <param name="predPeriod">pred period</param>
        /// <returns>unit period</returns>
        public static string GetUnitStr(this PredPeriodUnit predPeriod)
        {
            string word = string.Empty;

            switch (predPeriod)
            {
                case PredPeriodUnit.Year:
                    word = Properties.Resources.IDS_TimelineEdit_PredPeriodUnit_Year;
                    break;
                case PredPeriodUnit.Month:
                    word = Properties.Resources.IDS_TimelineEdit_PredPeriodUnit_Month;
                    break;
                case PredPeriodUnit.Day:
                    word = Properties.Resources.IDS_TimelineEdit_PredPeriodUnit_Day;
                    break;
                case PredPeriodUnit.Hour:
                    word = Properties.Resources.IDS_TimelineEdit_PredPeriodUnit_Hour;
                    break;
                case PredPeriodUnit.Minute:
                    word = Properties.Resources.IDS_TimelineEdit_PredPeriodUnit_Minute;
                    break;
                case PredPeriodUnit.Row:
                    word = Properties.Resources.IDS_TimelineEdit_PredPeriodUnit_RowNum;
                    break;
                // An unlisted unit returns an empty string.
                default:
                    break;
            }

            return word;
        }


        /// <summary>
        /// Last word serch sring
        /// </summary>
        /// <param name="targetStr">target string</param>
        /// <param name="serchStr">serch string</param>
        /// <returns>string</returns>
        public static string GetLastWordSerchStr(string targetStr, string serchStr)
        {
            string resStr = string.Empty;

            try
            {
                // Returns the tail from the last occurrence to the end, search text included:
                // "a/b/c" searched for "/" gives "/c".
                resStr = targetStr.Substring(targetStr.LastIndexOf(serchStr));
            }
            catch
            {
                // An absent search string makes LastIndexOf return -1 and Substring throw, and a
                // null argument throws too; both cases end here as an empty string.
                resStr = string.Empty;
            }

            return resStr;
        }

        /// <summary>
        /// Get scale point
        /// </summary>
        /// <param name="visual">visual</param>
        /// <returns>Point</returns>
        public static Point GetScalePoint(Visual visual)
        {
            PresentationSource source = PresentationSource.FromVisual(visual);
            // (1, 1) is the identity scale, returned when the visual is not connected to a
            // presentation source.
            Point resPoint = new Point(1, 1);

            if (source != null && source.CompositionTarget != null)
            {
                // M11 and M22 of the device transform are the horizontal and vertical scale
                // factors, for example 1.5 on a 144-DPI display.
                resPoint = new Point(source.CompositionTarget.TransformToDevice.M11, source.CompositionTarget.TransformToDevice.M22);
            }

            return resPoint;
        }

    }
}
