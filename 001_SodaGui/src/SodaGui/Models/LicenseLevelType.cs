/*
 * License levels stored as uint codes. The values are not consecutive: 0, 5, 7 and 31.
 */
namespace SodaGui.Models
{
    public enum LicenseLevelType : uint
    {
        NoLicense = 0u,
        PredictLicense = 5u,
        Full1License = 7u,
        Full2License = 31u,
    }
}
