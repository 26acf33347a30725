/*
 * Enums for the model list: the outcome of a delete prompt, the kind of detail setting, and the
 * kind of list item.
 */
namespace SodaGui.Models
{
    public enum ModelDeleteResultStatus
    {
        None,
        Discard,
        Cancel,
    }

    public enum ModelDetailSettingType
    {
        TimeLine,
        DataCombine,
        Common,
    }

    public enum ModelListItemType
    {
        Training,
        Dataset,
        DataInsight,
    }
}
