namespace SodaGui.ViewModels.Overlay
{

    /// <summary>
    /// Defines the value of the toggle button.
    /// </summary>
    public enum ToggleButton
    {
        // Toggle button is on
        On,

        // Toggle button is off
        Off,

        // Not applicable
        None
    }

}
