/*
 * Item kinds of an effectiveness estimate. Total, Positive and Negative carry resource keys that
 * are read through EnumDescriptionTypeConverter.
 */
using SodaGui.Converter;
using System.ComponentModel;
using SodaGui.Attributes;
using SodaGui.Properties;

namespace SodaGui.ViewModels.Items
{
    /// <summary>
    /// 効果見積の各アイテム文字列タイプ
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum EffectivenessOrderType
    {
        [LocalizedDescription("IDS_Enum_EffectivenessOrderType_Total", typeof(Resources))]
        Total,
        [LocalizedDescription("IDS_Enum_EffectivenessOrderType_Positive", typeof(Resources))]
        Positive,
        [LocalizedDescription("IDS_Enum_EffectivenessOrderType_Negative", typeof(Resources))]
        Negative,
        /// <summary>
        /// Multi has no description attribute, so the converter shows it as "Multi".
        /// </summary>
        Multi,
    }
}
