namespace SodaGui.ViewModels.Overlay
{

    /// <summary>
    /// List of choice of the likert scale.
    /// </summary>
    public enum ScaleChoice
    {
        /// <summary>
        /// Set to -1 so that each ScaleN has the integer value N: Scale0 is 0, Scale10 is 10, and
        /// Unknown follows at 11. Because of this, default(ScaleChoice) is Scale0, not None, and an
        /// int score casts straight to its member.
        /// </summary>
        None = -1,

        /// <summary>
        /// The response to the likert scale does not exist.
        /// </summary>
        Scale0,

        /// <summary>
        /// The response to the likert scale is 1.
        /// </summary>
        Scale1,

        /// <summary>
        /// The response to the likert scale is 2.
        /// </summary>
        Scale2,

        /// <summary>
        /// The response to the likert scale is 3.
        /// </summary>
        Scale3,

        /// <summary>
        /// The response to the likert scale is 4.
        /// </summary>
        Scale4,

        /// <summary>
        /// The response to the likert scale is 5.
        /// </summary>
        Scale5,

        /// <summary>
        /// The response to the likert scale is 6.
        /// </summary>
        Scale6,

        /// <summary>
        /// The response to the likert scale is 7.
        /// </summary>
        Scale7,

        /// <summary>
        /// The response to the likert scale is 8.
        /// </summary>
        Scale8,

        /// <summary>
        /// The response to the likert scale is 9.
        /// </summary>
        Scale9,

        /// <summary>
        /// The response to the likert scale is 10.
        /// </summary>
        Scale10,

        /// <summary>
        /// The response to the likert scale is "I don't know".
        /// </summary>
        Unknown
    }

}
