/*
 * WPF binding converter that maps strings such as "auto", "*", "2*" or "120", or plain numbers, to
 * a GridLength. It tests strings first and then value types. Null and other reference types come
 * back unchanged. Converting back throws, so it is for one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using SodaGui.Utility;

namespace SodaGui.Converter
{
    public class GridLengthConverter : IValueConverter
    {
        /// <summary>
        /// Convert from string or number to gridlength
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = value;
            // Lower-casing lets "Auto" or "AUTO" match. When the result is null, ToLower is
            // skipped and the string branch is not taken.
            string strValue = ObjectExtension.As<string>(value)?.ToLower();

            if (strValue != null)
            {
                strValue = strValue.Trim();

                // 単なる "auto" ならGridLength.Autoを返す
                if (strValue.Equals("auto"))
                {
                    result = GridLength.Auto;
                }
                // 単なる "*" ならGridUnitType.Star指定のGridLengthを返す
                else if (strValue.Equals("*"))
                {
                    result = new GridLength(1.0, GridUnitType.Star);
                }
                else
                {
                    // 末尾が "*" なら先頭の部分を数値として解釈する
                    // 上記以外なら固定ピクセル値として解釈
                    GridUnitType unitType = GridUnitType.Pixel;
                    if (strValue.EndsWith("*"))
                    {
                        unitType = GridUnitType.Star;
                        // Drops the trailing star, so "2.5*" becomes "2.5" and then Star 2.5. A
                        // lone "*" was already handled above as Star 1.0.
                        strValue = strValue.Remove(strValue.Length - 1);
                    }

                    // Parses with the thread's current culture. Text that is not a number, such as
                    // "auto*" once its star is removed, throws FormatException.
                    result = new GridLength(System.Convert.ToDouble(strValue), unitType);
                }
            }
            // 数値が渡されたら固定ピクセルとして返す
            else if (value?.GetType().IsValueType == true)
            {
                // A number is read as pixels, so the int 100 gives 100 pixels. The value must
                // implement IConvertible for the cast to succeed.
                result = new GridLength(((IConvertible)value).ToDouble(culture?.NumberFormat), GridUnitType.Pixel);
            }

            return result;
        }

        /// <summary>
        /// Convert back is not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
