/*
 * Looks up one help page by ID in a JSON array read from a file in the application directory and
 * turns it into an InAppHelpPage with numbered content sections and their links. Entries whose
 * app_type equals the cloud resource string are skipped. Link paths are joined onto the folder
 * from FileUtility.GetTutorialDocPath(false). Every exception is swallowed, so callers always get
 * a page object, possibly empty or partly filled.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SodaGui.Properties;
using SodaGui.Utility;
using System;
using System.IO;

namespace SodaGui.Models.Popup
{
    public class InAppHelpModel
    {
        public InAppHelpModel() {}

        public InAppHelpPage GetTargetInAppHelpPage(string pageID)
        {
            InAppHelpPage inAppHelpPage = new InAppHelpPage();
            try
            {
                using (StreamReader sr = new StreamReader(Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_InAppHelp_JsonFilePass)))
                {
                    // A root that is not a JSON array gives null here, and an empty page is
                    // returned.
                    JArray jA = JsonConvert.DeserializeObject(sr.ReadToEnd()) as JArray;
                    if (jA != null)
                    {
                        for (int i = 0; i < jA.Count; i++)
                        {
                            JToken appType = jA[i].SelectToken("app_type");

                            // Cloud系アプリは取り込まない。
                            if (appType != null && appType.ToString().Equals(Resources.IDS_InAppHelp_AppType_Cloud))
                            {
                                continue;
                            }

                            // 対象のヘルプページを依頼元から受け取ったPageIDで探す。
                            string helpID = jA[i].SelectToken("helpID").ToString();
                            // The match is exact and case-sensitive.
                            if(helpID.Equals(pageID))
                            {
                                inAppHelpPage.PageID = helpID;

                                JArray content = jA[i].SelectToken("content") as JArray;
                                if (content != null)
                                {
                                    for (int j = 0; j < content.Count; j++)
                                    {
                                        string title = content[j].SelectToken("title").ToString();
                                        JArray urlLinkArray = content[j].SelectToken("urlList") as JArray;

                                        // Sections are numbered from 1 in file order, so the third
                                        // content entry gets 3.
                                        InAppHelpContent inAppHelpContent = new InAppHelpContent(title, j + 1);
                                        if (urlLinkArray != null)
                                        {
                                            for (int k = 0; k < urlLinkArray.Count; k++)
                                            {
                                                string urlText = urlLinkArray[k].SelectToken("urlText").ToString();
                                                string url = urlLinkArray[k].SelectToken("url").ToString();
                                                // If the stored url is already rooted, Path.Combine
                                                // returns it unchanged instead of joining it.
                                                url = Path.Combine(FileUtility.GetTutorialDocPath(false), url);

                                                inAppHelpContent.UrlList.Add(new InAppHelpUrl(urlText, url));
                                            }
                                            
                                        }
                                        inAppHelpPage.ContentList.Add(inAppHelpContent);
                                    }
                                }

                                // Only the first matching entry is used; later entries with the
                                // same helpID are ignored.
                                return inAppHelpPage;
                            }
                        }
                    }
                }
            }
            catch { }
            
            // Reached when nothing matches or something throws; sections added before a throw stay
            // in the page.
            return inAppHelpPage;
        }
    }
}
