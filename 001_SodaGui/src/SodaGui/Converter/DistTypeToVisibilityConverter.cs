using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using SodaGui.Constants;

namespace SodaGui.Converter
{
    /// <summary>
    /// 配布形態(<see cref="DistType"/>)が、パラメータで指定した配布形態("SNC" または "SNC,RDC" のようなカンマ区切り)のいずれかなら Visible、
    /// それ以外なら Collapsed を返すコンバーター
    /// </summary>
    public class DistTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DistType distType) || parameter == null)
            {
                return Visibility.Collapsed;
            }

            bool isMatch = parameter.ToString()
                .Split(',')
                .Select(name => name.Trim())
                .Any(name => string.Equals(name, distType.ToString(), StringComparison.OrdinalIgnoreCase));
            return isMatch ? Visibility.Visible : Visibility.Collapsed;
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
