/*
 * Attaches one fixed string to an enum field, read back through the string value extension; each
 * field takes at most one.
 */
using System;

namespace SodaGui.Utility
{
    /// <summary>
    /// 列挙値に対応する文字列を指定する属性(<see cref="EnumStringValueExtension.GetStringValue"/> で取得)
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            StringValue = value;
        }

        public string StringValue { get; }
    }
}
