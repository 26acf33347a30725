/*
 * Turns enum values into display strings for enums that name this class as their TypeConverter. It
 * reads the Description of a member's DescriptionAttribute and otherwise falls back to the member
 * name. The static helper builds a converter for the type and routes through the same override.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace SodaGui.Converter
{
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type)
            : base(type)
        {
        }

        public static string ConvertToString(Type type, object value)
        {
            // A new converter is made for each call; ConvertToString ends up in the ConvertTo
            // override below.
            EnumDescriptionTypeConverter enumConverter = new EnumDescriptionTypeConverter(type);
            return enumConverter.ConvertToString(value);
        }

        /// <summary>
        /// 属性の Description 属性を使って、enum 値を文字列に変換する
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                string result = string.Empty;

                if (value != null)
                {
                    // Looks up the field named by the value. A value with no named member, such as
                    // (EvaluationType)99, finds no field, so the result stays an empty string.
                    FieldInfo fi = value.GetType().GetField(value.ToString());
                    if (fi != null)
                    {
                        // Inherited attributes are not searched, and only the first attribute
                        // found is used.
                        DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

                        if (attributes.Length > 0 && !string.IsNullOrEmpty(attributes[0].Description))
                        {
                            result = attributes[0].Description;
                        }
                        else
                        {
                            // 属性に Description が指定されていない場合は、
                            // 既定の処理で文字列に変換する
                            result = value.ToString();
                        }
                    }
                }

                return result;
            }

            // Destination types other than string go to the standard EnumConverter handling.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
