/*
 * Holds one titled section of in-app help, with its display order and a list of link-text and URL
 * pairs. The list starts empty and callers fill it through the list itself.
 */
using System.Collections.Generic;

namespace SodaGui.Models.Popup
{
    public class InAppHelpContent
    {
        public InAppHelpContent(string title, int orderNum)
        {
            Title = title;
            OrderNum = orderNum;
            UrlList = new List<InAppHelpUrl>();
        }

        /// <summary> コンテンツの表示順 </summary>
        public int OrderNum { get; private set; }

        /// <summary> コンテンツの名称 </summary>
        public string Title { get; private set; }

        /// <summary> コンテンツで使用するURLの一覧 </summary>
        public List<InAppHelpUrl> UrlList { get; private set; }
    }
}
