using SodaGui.Attributes;
using System.ComponentModel;

namespace SodaGui.ViewModels.Overlay
{

    /// <summary>
    /// Indicate the selected prediction history item action
    /// </summary>
    [TypeConverter(typeof(Converter.EnumDescriptionTypeConverter))]
    public enum PredictionHistoryAction
    {
        /// <summary>
        /// Open a prediction history item
        /// </summary>
        [LocalizedDescription("IDS_Enum_PredictionHistoryAction_Open", typeof(Properties.Resources))]
        Open,

        /// <summary>
        /// Delete a prediction history item
        /// </summary>
        [LocalizedDescription("IDS_Enum_PredictionHistoryAction_Delete", typeof(Properties.Resources))]
        Delete
    }

}
