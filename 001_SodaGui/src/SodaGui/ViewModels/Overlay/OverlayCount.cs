/*
 * Names four ordinal positions, First through Fourth, valued zero to three by default.
 */
namespace SodaGui.ViewModels.Overlay
{

    public enum OverlayCount
    {
        First,
        Second,
        Third,
        Fourth
    }

}
