/*
 * Checks whether the configured network-check URL can be reached, trying up to three proxy modes
 * in turn. CheckNetworkConnect reads the URL from the config file in the application directory and
 * calls SendRequeset directly first. It then retries with the system proxy and finally with the
 * environment proxy. Each later attempt runs only when the status left by the attempt before it
 * asks for it. SendRequeset applies the proxy for the given mode, sends the request and maps any
 * outcome or exception to a ResponseStatus.
 */
using System;
using System.IO;
using System.Net;
using SodaGui.Models;
using SodaGui.Properties;

namespace SodaGui.Utility
{
    public static class NetworkUtility
    {     
        public static bool CheckNetworkConnect()
        {
            bool result = false;
            ResponseStatus status = ResponseStatus.None;

            // 获取 Config 中的配置参数
            string configKey = Resources.IDS_PredaConfig_Key_NetworkCheck_URL;
            string configFile = Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_PredaConfig_FileName);
            string configUrl = FileUtility.GetConfigValue(configKey, configFile);

            // 发送请求进行检测
            WebRequest request = WebRequest.Create(configUrl);
            request.Timeout = 5000;
            request.Method = "GET";
            string response;
            RequestType type = RequestType.None;

            // 直连请求
            SendRequeset(request, type, out status, out response);

            // 如果 “ 407 ” 错误 代理鉴权失败 则跟换代理模式重新发送请求（ 使用 IE 代理模式）
            if (status == ResponseStatus.ProxyError)
            {
                type = RequestType.UseIE;
                // A fresh request is created for the retry because a request that has already been
                // sent cannot be sent again.
                request = WebRequest.Create(configUrl);
                SendRequeset(request, type, out status, out response);
            }

            // 如果 使用 IE 代理模式常规 404 或 504 等代理请求失败（1.本地代理解决；2.IE 本地代理错误或 IT 安全策略不允许）
            // 发送环境变量代理请求（ 使用 Env 代理模式） 
            if (status == ResponseStatus.IeProxyError)
            {
                type = RequestType.UseEnv;
                request = WebRequest.Create(configUrl);
                SendRequeset(request, type, out status, out response);
            }

            // 请求成功
            if (status == ResponseStatus.Success)
            {
                result = true;
            }

            // The response body is read by SendRequeset but not used here; only a Success status
            // counts.
            return result;
        }

        public static void SendRequeset(WebRequest req, RequestType type, out ResponseStatus status, out string response)
        {
            status = ResponseStatus.None;
            response = string.Empty;

            try
            {
                // RequestType.None leaves the request's existing proxy in place, so the first
                // attempt uses whatever proxy the request already has.
                switch (type)
                {
                    case RequestType.UseIE:
                        // 设置代理模式为 IE 全局设置
                        req.Proxy = WebRequest.GetSystemWebProxy();
                        break;
                    case RequestType.UseEnv:
                        // 设置代理模式为 Env 代理
                        req.Proxy = (IWebProxy)AutoUpdateUtility.GetEnvironmentProxy();
                        break;
                    default:
                        break;
                }

                // Whatever the mode, a null proxy ends the attempt as Failed without sending
                // anything, which also stops the retry chain in CheckNetworkConnect.
                if (req.Proxy == null)
                {
                    status = ResponseStatus.Failed;
                    return;
                }

                // 发送请求
                using(WebResponse resp = req.GetResponse())
                {
                    // Success is set as soon as a response arrives, before the body is read.
                    status = ResponseStatus.Success;
                    using (Stream stream = resp?.GetResponseStream())
                    using (StreamReader reader = stream == null ? null : new StreamReader(stream))
                        response = reader?.ReadToEnd() ?? string.Empty;
                }
            }
            catch (WebException webEx)
            {
                // ProxyError is only possible on the first attempt. In the IE and Env modes every
                // WebException becomes IeProxyError, so an Env failure leaves that status and
                // CheckNetworkConnect returns false.
                if (webEx.Status == WebExceptionStatus.ProtocolError && type == RequestType.None)
                {
                    // 代理信息错误
                    status = ResponseStatus.ProxyError;
                }
                else
                {
                    // IE 代理错误
                    status = ResponseStatus.IeProxyError;
                }
            }
            catch (Exception ex)
            {
                // 请求失败
                if (status != ResponseStatus.Success)
                {
                    status = ResponseStatus.Failed;
                }
                
                Logger.Error(ex.StackTrace);
            }
        }

    }
}
