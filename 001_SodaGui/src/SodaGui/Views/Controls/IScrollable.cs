namespace SodaGui.Views.Controls
{

    /// <summary>
    /// Provides an interface for performing scroll operations.
    /// </summary>
    public interface IScrollable
    {

        /// <summary>
        /// Specify the method to execute the scroll process.
        /// </summary>
        /// <param name="param">scroll information</param>
        void ScrollToContent(object param);

        /// <summary>
        /// Specify the method to execute the scroll reset.
        /// </summary>
        void ResetScroll();
    }
}
