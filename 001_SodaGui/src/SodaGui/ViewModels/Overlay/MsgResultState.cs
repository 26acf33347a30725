namespace SodaGui.ViewModels.Overlay
{

    /// <summary>
    /// Enumerate the result (state) of message.
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    ///   <item>$Ver. 4.2.0 New definition: Add <c>None</c></item>
    /// </list>
    /// </remarks>
    public enum MsgResultState
    {
        /// <summary>
        /// First member, so its value is 0: default(MsgResultState) and unset fields read as None
        /// rather than OK.
        /// </summary>
        None,

        /// <summary>
        /// Indicate that the user chose "OK" in the overlay message.
        /// </summary>
        OK,

        /// <summary>
        /// Indicate that the user declined in the overlay message.
        /// </summary>
        Cancel,

        /// <summary>
        /// Indicate that the user taps the close icon in the overlay message.
        /// </summary>
        Close,

        /// <summary>
        /// Indicate that the application terminated the process forcibly.
        /// </summary>
        ForcedTermination,

        /// <summary>
        /// Values follow declaration order, so new members go after this one to keep existing
        /// values.
        /// </summary>
        Error
    }

}
