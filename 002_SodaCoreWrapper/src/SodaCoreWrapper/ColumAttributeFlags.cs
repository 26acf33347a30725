/*
 * Column attribute bits, each a distinct power of two so they can be OR-combined into one uint.
 * The fields are static but not readonly.
 */
using System.Diagnostics.CodeAnalysis;

namespace SodaCoreWrapper
{
    public class ColumAttributeFlags
    {
        public static uint IntegerUnique = 1u;

        public static uint StringUnique = 2u;

        public static uint OldDataOnly = 4u;

        public static uint NewDataOnly = 8u;

        public static uint ForcastSeriesSelectable = 16u;

        public static uint CreatedFeature = 32u;

        public static uint UseToExplain = 64u;

        public static uint AutoGenTLForcastingData = 128u;
    }
}
