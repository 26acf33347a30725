/*
 * NO_LIMIT is -1, and USE_DEFAULT has no initializer, so it is 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace SodaCoreWrapper
{
    public class SodaConstants
    {
        public static int NO_LIMIT = -1;

        public static int USE_DEFAULT;
    }
}
