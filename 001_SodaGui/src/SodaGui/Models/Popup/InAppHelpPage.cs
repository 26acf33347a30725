/*
 * Groups in-app help sections under a page identifier. The section list is created empty, and
 * callers can change its contents but not replace the list.
 */
using System.Collections.Generic;

namespace SodaGui.Models.Popup
{
    public class InAppHelpPage
    {
        public InAppHelpPage()
        {
            ContentList = new List<InAppHelpContent>();
        }

        /// <summary> ページのID </summary>
        public string PageID { get; set; }

        /// <summary> ページに表示するコンテンツの一覧 </summary>
        public List<InAppHelpContent> ContentList { get; private set; }
    }
}
