/*
 * Key strings for generation rule templates, each a lowercase snake_case value. The fields are
 * readonly, so they cannot be reassigned. Some field names are abbreviated while their values are
 * spelled out, for example AVGTIME_BTWN maps to "average_time_between" and SD maps to "sd".
 */
using System.Diagnostics.CodeAnalysis;

namespace SodaCoreWrapper
{
    public class GenerationRuleTemplateKeys
    {
        public static readonly string MEAN = "mean";

        public static readonly string MIN = "min";

        public static readonly string MAX = "max";

        public static readonly string AVGTIME_BTWN = "average_time_between";

        public static readonly string SD = "sd";

        public static readonly string COUNT = "count";

        public static readonly string NUM_UNIQUE = "number_unique";

        public static readonly string MODE = "mode";

        public static readonly string MODE_RATIO = "mode_ratio";

        public static readonly string LEN_MEAN = "len_mean";

        public static readonly string LEN_MAX = "len_max";

        public static readonly string FIRST = "first";

        public static readonly string LAST = "last";

        public static readonly string LAST3MEAN = "last3mean";
    }
}
