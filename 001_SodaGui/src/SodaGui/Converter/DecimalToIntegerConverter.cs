/*
 * Converts a bound value to an Int32 for display and parses edited text back into a double.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SodaGui.Converter
{
    /// <summary>
    /// 数値を整数に変換するコンバータ
    /// </summary>
    public class DecimalToIntegerConverter : IValueConverter
    {
        /// <summary>
        /// 値を整数に変換する
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int result = 0;

            // For a double or decimal, Convert.ToInt32 rounds to the nearest even integer, e.g.
            // 2.5 gives 2 and 3.5 gives 4. Any failure, such as overflow or text that is not an
            // integer, gives 0.
            try
            {
                result = System.Convert.ToInt32(value);
            }
            catch
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// 文字列を数値に戻す
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double result;
            // Text that does not parse comes back as 0 instead of raising an error.
            return double.TryParse(value.ToString(), out result) ? result : 0d;
        }
    }
}
