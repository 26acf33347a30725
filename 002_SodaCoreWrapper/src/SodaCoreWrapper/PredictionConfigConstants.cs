/*
 * Holds EvalRetDefault, which is 5; it is not readonly, so any caller can change it.
 */
using System.Diagnostics.CodeAnalysis;

namespace SodaCoreWrapper
{
    public class PredictionConfigConstants
    {
        public static int EvalRetDefault = 5;
    }
}
