/*
 * Turns an enum value into display text: the Description of the DescriptionAttribute on its field,
 * or the value's name when there is none.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace SodaGui.Utility
{
    /// <summary>
    /// 列挙値の説明文字列 (LocalizedDescription) を取り出す拡張メソッド
    /// </summary>
    public static class EnumDescriptionExtension
    {
        /// <summary>
        /// 現在のカルチャの説明文字列を取得する。説明がなければ列挙値の名前。
        /// </summary>
        public static string GetLocalizedDescription(this Enum value)
        {
            // GetField returns null when ToString is not one defined member name, such as a
            // combined flags value "A, B" or an undefined number. That name is then returned as
            // is.
            var field = value.GetType().GetField(value.ToString());
            var attr = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return string.IsNullOrEmpty(attr?.Description) ? value.ToString() : attr.Description;
        }
    }
}
