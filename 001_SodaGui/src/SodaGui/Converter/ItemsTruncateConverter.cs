/*
 * Turns an available width into the width of a whole number of 41-unit items plus fixed leading,
 * trailing and border margins. The item count is kept between 1 and 10. An optional numeric
 * parameter is subtracted first.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SodaGui.Converter
{
    internal class ItemsTruncateConverter : IValueConverter
    {
        /// <summary>
        /// 利用可能な幅を、アイテムが整数個収まる幅に変換する
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double leadingWidth = 56.0;
            double trailingWidth = 16.0;
            double itemWidth = 41.0;
            double borderWidth = 1.0;
            double offsetWidth = 0.0;
            if (parameter != null)
            {
                // The parameter is read as an extra width to hold back from the available space.
                offsetWidth = System.Convert.ToDouble(parameter);
            }

            int maxItemCount = 10;
            // Worked example: value 300 and no parameter give (300-56-16-1)/41 = 5.53, which
            // floors to 5 items.
            int itemCount = (int)Math.Floor((System.Convert.ToDouble(value) - leadingWidth - trailingWidth - borderWidth - offsetWidth) / itemWidth);
            // Too narrow an input still yields one item. Value 50 gives 1 item and a width of 115,
            // wider than the input.
            if (itemCount <= 0)
            {
                itemCount = 1;
            }
            else if (itemCount > maxItemCount)
            {
                itemCount = maxItemCount;
            }

            // Both borders are added back. For 5 items this is 205+56+16+2 = 279.
            return itemCount * itemWidth + leadingWidth + trailingWidth + borderWidth + borderWidth;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
