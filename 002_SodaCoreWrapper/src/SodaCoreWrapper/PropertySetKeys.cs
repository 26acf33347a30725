/*
 * Property-set key names where each string equals its field name. The four ForAssert keys mirror
 * the ValueJudging keys with an added suffix, and all fields are readonly.
 */
using System.Diagnostics.CodeAnalysis;

namespace SodaCoreWrapper
{
    public class PropertySetKeys
    {
        public static readonly string DataProcessPolicyID = "DataProcessPolicyID";

        public static readonly string NewEvalDataPath = "NewEvalDataPath";

        public static readonly string OldEvalDataPath = "OldEvalDataPath";

        public static readonly string ValueJudgingColumnName = "ValueJudgingColumnName";

        public static readonly string ValueJudgingThreshold = "ValueJudgingThreshold";

        public static readonly string ValueJudgingThresholdDateString = "ValueJudgingThresholdDateString";

        public static readonly string ValueJudgingOperator = "ValueJudgingOperator";

        public static readonly string DisableLeakAssert = "DisableLeakAssert";

        public static readonly string ValueJudgingColumnNameForAssert = "ValueJudgingColumnNameForAssert";

        public static readonly string ValueJudgingThresholdForAssert = "ValueJudgingThresholdForAssert";

        public static readonly string ValueJudgingThresholdDateStringForAssert = "ValueJudgingThresholdDateStringForAssert";

        public static readonly string ValueJudgingOperatorForAssert = "ValueJudgingOperatorForAssert";

        public static readonly string PrimaryKeyColumnName = "PrimaryKeyColumnName";
    }
}
