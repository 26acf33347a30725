/*
 * Lists evaluation metrics and sort keys. EnumDescriptionTypeConverter turns each member into a
 * display string, using its resource-keyed LocalizedDescription where one is present.
 */
using System.ComponentModel;

using SodaGui.Attributes;
using SodaGui.Converter;
using SodaGui.Properties;

namespace SodaGui.Models
{
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum EvaluationType
    {
        [LocalizedDescription("IDS_Enum_EvaluationType_Default", typeof(Resources))]
        Default,
        [LocalizedDescription("IDS_Enum_EvaluationType_AUC", typeof(Resources))]
        AUC,
        [LocalizedDescription("IDS_Enum_EvaluationType_Accuracy", typeof(Resources))]
        Accuracy,
        [LocalizedDescription("IDS_Enum_EvaluationType_Precision", typeof(Resources))]
        Precision,
        [LocalizedDescription("IDS_Enum_EvaluationType_Recall", typeof(Resources))]
        Recall,
        [LocalizedDescription("IDS_Enum_EvaluationType_F_measure", typeof(Resources))]
        F_measure,
        [LocalizedDescription("IDS_Enum_EvaluationType_PrecisionAvg", typeof(Resources))]
        PrecisionAvg,
        [LocalizedDescription("IDS_Enum_EvaluationType_RecallAvg", typeof(Resources))]
        RecallAvg,
        [LocalizedDescription("IDS_Enum_EvaluationType_F_measureAvg", typeof(Resources))]
        F_measureAvg,
        /// <summary>
        /// The regression error metrics use IDS_EvaluationResult keys rather than IDS_Enum keys.
        /// ErrorMean takes the MeanAbsoluteError key.
        /// </summary>
        [LocalizedDescription("IDS_EvaluationResult_ErrorMedian", typeof(Resources))]
        ErrorMedian,
        [LocalizedDescription("IDS_EvaluationResult_ErrorRateMedian", typeof(Resources))]
        ErrorRateMedian,
        [LocalizedDescription("IDS_EvaluationResult_RMSE", typeof(Resources))]
        RMSE,
        [LocalizedDescription("IDS_EvaluationResult_RSquared", typeof(Resources))]
        RSquared,
        [LocalizedDescription("IDS_EvaluationResult_MeanAbsoluteError", typeof(Resources))]
        ErrorMean,
        [LocalizedDescription("IDS_Enum_SortType_Name", typeof(Resources))]
        Name,
        /// <summary>
        /// UpdateDate carries the same resource key as Name, so both are given identical text.
        /// </summary>
        [LocalizedDescription("IDS_Enum_SortType_Name", typeof(Resources))]
        UpdateDate,
        /// <summary>
        /// Loss, LogLoss and ValidationLoss have no description attribute, so the converter falls
        /// back to the member name, for example "LogLoss".
        /// </summary>
        Loss,
        LogLoss,
        ValidationLoss,
    }
}
