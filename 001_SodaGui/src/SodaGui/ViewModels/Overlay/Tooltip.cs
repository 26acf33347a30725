namespace SodaGui.ViewModels.Overlay
{

    /// <summary>
    /// Specifies the tooltip setting on the default screen.
    /// </summary>
    public enum Tooltip
    {
        // Tooltips display ON
        On,

        // Tooltips display OFF
        Off,

        // Unspecified
        None
    }

}
