/*
 * Reads the text attached to an enum member through its StringValueAttribute, using reflection on
 * the member's field.
 */
using SodaGui.Utility;
using System;
using System.Reflection;

namespace SodaGui.Utility
{
    public static class EnumStringValueExtension
    {
        public static string GetStringValue(this Enum enumVal)
        {
            string StringValue = null;
            // The field is looked up by ToString(), so a value that is not a single named member
            // (an undefined number or a flags combination) finds no field and the method returns
            // null. Null is also returned when the member has no attribute, and only the first
            // attribute is used.
            FieldInfo fi = enumVal.GetType().GetField(enumVal.ToString());
            if (fi !=  null)
            {
                StringValueAttribute[] attributes = ((StringValueAttribute[])fi.GetCustomAttributes(typeof(StringValueAttribute), false));
                foreach (StringValueAttribute attr in attributes)
                {
                    StringValue = attr.StringValue;
                    break;
                }
            }

            return StringValue;
        }
    }
}
