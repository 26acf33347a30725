/*
 * WPF one-way converter that turns a distribution type into Visibility by comparing its string
 * form with a comma-separated list passed as the converter parameter. Entries are trimmed and
 * compared ignoring case.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace SodaGui.Converter
{
    /// <summary>
    /// 配布形態(SodaGui.Constants.DistType)が、パラメータで指定した配布形態("SNC" または "SNC,RDC" のようなカンマ区切り)のいずれかなら Visible、
    /// それ以外なら Collapsed を返すコンバーター
    /// </summary>
    public class DistTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string distTypeName = value?.ToString();
            // A null or empty value, or no parameter, is treated as no match.
            if (string.IsNullOrEmpty(distTypeName) || parameter == null)
            {
                return Visibility.Collapsed;
            }

            // Example: value "RDC", parameter "SNC, rdc" splits into "SNC" and " rdc", trims to
            // "rdc", which equals "RDC" ignoring case, giving Visible.
            bool isMatch = parameter.ToString()
                .Split(',')
                .Select(name => name.Trim())
                .Any(name => string.Equals(name, distTypeName, StringComparison.OrdinalIgnoreCase));
            return isMatch ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Convert back is not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
