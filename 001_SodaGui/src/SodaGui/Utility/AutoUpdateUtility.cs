/*
 * Checks a JSON update list over HTTP and launches an installer. ConfirmAppVersionInfo calls
 * GetVersionRequest up to three times: first with the request's default proxy setting, then with
 * the system proxy, then with a proxy that GetEnvironmentProxy builds from environment variables.
 * It moves to the next try only when the previous one reported the matching error status.
 * GetVersionRequest reads the list address from a config file in the application folder, downloads
 * a list of string dictionaries and picks the first entry whose version range holds the running
 * assembly's version. RunUpdate then starts the chosen installer and shuts the application down.
 */
namespace SodaGui.Utility
{
    using Newtonsoft.Json;
    using SodaGui.Models;
    using SodaGui.Properties;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Windows;

    public class AutoUpdateUtility
    {
        /// <summary>
        /// Returns true whenever a try downloaded and parsed the list, even when no entry matched
        /// and resDic is empty. Returns false when every try failed.
        /// </summary>
        public static bool ConfirmAppVersionInfo(out Dictionary<string, string> resDic)
        {
            var isNeedUpdate = false;
            Dictionary<string, string> checkResDic = new Dictionary<string, string>();

            GetVersionRequest(RequestType.None, out ResponseStatus status, out checkResDic);
            if (status == ResponseStatus.ProxyError)
            {
                GetVersionRequest(RequestType.UseIE, out status, out checkResDic);
            }

            // Reached after the system-proxy try ends in a WebException, or straight from the
            // first try when its WebException was not a protocol error; in that second case the
            // system proxy is never tried.
            if (status == ResponseStatus.IeProxyError)
            {
                GetVersionRequest(RequestType.UseEnv, out status, out checkResDic);
            }

            if (status == ResponseStatus.Success)
            {
                isNeedUpdate = true;
            }

            resDic = checkResDic;
            return isNeedUpdate;
        }

        public static void RunUpdate(string msiPath)
        {
            // msiファイルはシステム的に管理者権限で実行される
            Process.Start(new ProcessStartInfo
            {
                FileName = msiPath,
            });

            // Shutdown runs only after Process.Start returns, so the installer is already
            // launched; if Start throws, the application stays open.
            Application.Current.Shutdown();
        }

        private static void GetVersionRequest(RequestType type, out ResponseStatus status, out Dictionary<string, string> dic)
        {
            List<Dictionary<string, string>> response = new List<Dictionary<string, string>>();
            dic = new Dictionary<string, string>();
            status = ResponseStatus.None;
            WebRequest request = WebRequest.Create(FileUtility.GetConfigValue(Resources.IDS_PredaConfig_Key_UpdateJsonURL, Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_PredaConfig_FileName)));
            request.Method = "GET";
            WebResponse reqRes = null;
            try
            {
                switch (type)
                {
                    case RequestType.UseIE:
                        IWebProxy defaultProxy = WebRequest.GetSystemWebProxy();
                        request.Proxy = defaultProxy;
                        break;
                    case RequestType.UseEnv:
                        request.Proxy = GetEnvironmentProxy();
                        break;
                    case RequestType.None:
                    default:
                        // 何もしない
                        break;
                }

                // A null proxy ends the try as Failed without sending anything, which is how an
                // unset environment proxy stops the chain.
                UsingProxy = request.Proxy;
                if (UsingProxy == null)
                {
                    status = ResponseStatus.Failed;
                    return;
                }

                reqRes = request.GetResponse();
            }
            catch (WebException ex)
            {
                // Only a protocol error on the default try maps to ProxyError. Every other
                // WebException, on any try, maps to IeProxyError, and ConfirmAppVersionInfo uses
                // that status to move on to the environment proxy.
                if (ex.Status == WebExceptionStatus.ProtocolError && type == RequestType.None)
                {
                    status = ResponseStatus.ProxyError;
                }
                else
                {
                    status = ResponseStatus.IeProxyError;
                }
            }
            catch (Exception ex)
            {
                status = ResponseStatus.Failed;
                Utility.Logger.Error(ex.StackTrace);
            }

            // After an exception there is no response, so the status set in the catch is what the
            // caller sees.
            if (reqRes == null)
            {
                return;
            }

            HttpWebResponse res = (HttpWebResponse)reqRes;
            // A status text other than OK leaves status at None, so ConfirmAppVersionInfo returns
            // false.
            if (res.StatusDescription != "OK")
            {
                return;
            }

            using (Stream stream = res.GetResponseStream())
            {
                response = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(new StreamReader(stream).ReadToEnd());
            }

            status = ResponseStatus.Success;
            System.Version nowVersion = Assembly.GetEntryAssembly().GetName().Version;
            foreach (Dictionary<string, string> curDic in response)
            {
                System.Version verMin = new System.Version(curDic[Resources.IDS_AutoUpdateKey_SrcAppVersionMin]);
                System.Version verMax = new System.Version(curDic[Resources.IDS_AutoUpdateKey_SrcAppVersionMax]);
                if (nowVersion.CompareTo(verMin) >= 0
                    && nowVersion.CompareTo(verMax) < 0)
                {
                    dic = curDic;
                    break;
                }
            }
        }

        // Webプロキシの取得
        public static WebProxy GetEnvironmentProxy()
        {
            WebProxy proxy = null;
            string[] proto = new string[1];
            string[] sep1 = new string[1];
            string[] sep2 = new string[1];
            string[] envList1;
            string[] envList2;
            string[] envList3;

            string sourceProxyInfo = string.Empty;
            // The HTTP variable is used whenever it is set. The HTTPS one is read only when it is
            // absent, and any scheme written in the variable is replaced by proto.
            sourceProxyInfo = Environment.GetEnvironmentVariable(Resources.IDS_EnvironmentValiable_HTTPProxy);
            if (sourceProxyInfo != null)
            {
                proto[0] = "http://";
            }
            else
            {
                sourceProxyInfo = Environment.GetEnvironmentVariable(Resources.IDS_EnvironmentValiable_HTTPSProxy);
                proto[0] = "https://";
            }

            if (string.IsNullOrEmpty(sourceProxyInfo))
            {
                return proxy;
            }

            // スキーマを除去 + @でSplit
            envList1 = sourceProxyInfo.Split(new[] { "://" }, 2, StringSplitOptions.None);
            string urlInfo = envList1.Last().Split('@').Last();

            // URLのみにした文字列を復元
            sep2[0] = string.Format("{0}{1}", "@", urlInfo);
            envList2 = envList1.Last().Split(sep2, StringSplitOptions.None);

            string proxyInfoURL = string.Format("{0}{1}", proto[0], urlInfo);

            // ユーザ名とパスワードにSplit
            string proxyKeyInfo = envList2[0].Split(':').Last();

            // ユーザ名とパスワードにSplit
            sep1[0] = string.Format("{0}{1}", ":", proxyKeyInfo);
            envList3 = envList2[0].Split(sep1, StringSplitOptions.None);

            string userName = envList3[0];
            string password = proxyKeyInfo;

            proxy = new WebProxy(proxyInfoURL);
            proxy.Credentials = new NetworkCredential(userName, password);
            return proxy;
        }

        /// <summary>
        /// Each try sets this before it sends, so after ConfirmAppVersionInfo it holds the last
        /// try's proxy, possibly null.
        /// </summary>
        public static System.Net.IWebProxy UsingProxy { get; private set; }
    }
}
