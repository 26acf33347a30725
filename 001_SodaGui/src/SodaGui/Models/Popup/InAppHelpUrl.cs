/*
 * Pairs the text shown in the UI with the URL it stands for. Both values are fixed at
 * construction.
 */
namespace SodaGui.Models.Popup
{
    public class InAppHelpUrl
    {
        public InAppHelpUrl(string urlText, string url)
        {
            UrlText = urlText;
            Url = url;
        }

        /// <summary> UIに表記するURLテキスト </summary>
        public string UrlText { get; private set; }

        /// <summary> URL </summary>
        public string Url { get; private set; }
    }
}
