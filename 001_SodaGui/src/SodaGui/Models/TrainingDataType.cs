/*
 * Data types of training data columns. Each member carries a resource key that is read through
 * EnumDescriptionTypeConverter.
 */
using System.ComponentModel;

using SodaGui.Attributes;
using SodaGui.Converter;
using SodaGui.Properties;

namespace SodaGui.Models
{
    /// <summary>
    /// 学習データのカラムのデータ型
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum TrainingDataType
    {
        /// <summary>
        /// Number is declared first, so a default TrainingDataType value is Number.
        /// </summary>
        [LocalizedDescription("IDS_Enum_TrainingDataType_Number", typeof(Resources))]
        Number,
        [LocalizedDescription("IDS_Enum_TrainingDataType_String", typeof(Resources))]
        String,
        [LocalizedDescription("IDS_Enum_TrainingDataType_Date", typeof(Resources))]
        Date,
        [LocalizedDescription("IDS_Enum_TrainingDataType_Text", typeof(Resources))]
        Text,
    }
}
