/*
 * Prediction types, each tagged with a resource key. Display text is read through
 * EnumDescriptionTypeConverter.
 */
using System.ComponentModel;

using SodaGui.Attributes;
using SodaGui.Converter;
using SodaGui.Properties;

namespace SodaGui.Models
{
    /// <summary>
    /// 予測タイプ
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum PredictionType
    {
        /// <summary>
        /// Unset is declared first, so it has the value 0. A fresh PredictionType field therefore
        /// starts as Unset.
        /// </summary>
        [LocalizedDescription("IDS_Enum_PredictionType_Unset", typeof(Resources))]
        Unset,
        [LocalizedDescription("IDS_Enum_PredictionType_BinaryClassification", typeof(Resources))]
        BinaryClassification,
        [LocalizedDescription("IDS_Enum_PredictionType_MultiClassification", typeof(Resources))]
        MultiClassification,
        [LocalizedDescription("IDS_Enum_PredictionType_NumericalPrediction", typeof(Resources))]
        NumericalPrediction,
        [LocalizedDescription("IDS_Enum_PredictionType_TimelinePrediction", typeof(Resources))]
        TimelinePrediction,
    }
}
