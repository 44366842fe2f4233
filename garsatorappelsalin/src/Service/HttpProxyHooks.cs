/*
 * Watches results coming back through the HTTP proxy and asks the user to log in again when a
 * response carries one of the listed authentication error codes. Both After overloads pass the
 * result code to ProccessAfterRsltCode. That method checks the code against ShouldLoginErrDic and
 * skips URLs that end in an entry of DirectToLoginExceptList. Otherwise it queues a confirm dialog
 * whose action clears the cached login info and pushes LoginPage modally. Before adds nothing to
 * outgoing requests, and the certificate callback accepts a server only when TLS reported no
 * policy errors.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.proxy.cmn.http;
using ns.tellania.xplatformauth;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Pages.Login;
using garsator.app.elsalin.Util;
using Xamarin.Forms;

namespace garsator.app.elsalin.Service
{
    public class HttpProxyHooks : IHttpProxyHooks
    {
        /// <summary>
        /// Only the keys matter here: the lookup uses ContainsKey, and the string values are never
        /// read.
        /// </summary>
        protected static Dictionary<int, string> ShouldLoginErrDic = new Dictionary<int, string>
        {
            { (int)XPlatformAuthSvrErrCode.NoJwtTokenInHeader, string.Empty },
            { (int)XPlatformAuthSvrErrCode.JwtTokenSessionClaimMiss, string.Empty },
            { (int)XPlatformAuthSvrErrCode.SidCacheNotExists, string.Empty },
            { (int)XPlatformAuthSvrErrCode.JwtTokenIssureErr, string.Empty },
            { (int)XPlatformAuthSvrErrCode.JwtTokenAudErr, string.Empty },
            { (int)XPlatformAuthSvrErrCode.JwtTokenNbfErr, string.Empty },
            { (int)XPlatformAuthSvrErrCode.JwtTokenExipred, string.Empty },
            { (int)XPlatformAuthSvrErrCode.JwtTokenInfoErr, string.Empty },
        };
        /// <summary>
        /// Entries are matched with EndsWith, ignoring case, so a request to
        /// ".../XPlatformAuth/jwt/login/loginbyno" is exempt and its auth error reaches the caller
        /// without a login prompt.
        /// </summary>
        protected static List<string> DirectToLoginExceptList = new List<string>()
        {
            $@"xplatformauth/jwt/Login/LoginByNo",
        };
        protected void ProccessAfterRsltCode(HttpProxyHookContext info,int rsltCode)
        {
            if (ShouldLoginErrDic.ContainsKey(rsltCode))
            {
                var isExceptUrl = false;
                foreach(var exceptUrl in DirectToLoginExceptList)
                {
                    if(info.ReqInfo.Url.EndsWith(exceptUrl,StringComparison.OrdinalIgnoreCase))
                    {
                        isExceptUrl = true;
                        break;
                    }
                }
                if(!isExceptUrl)
                {
                    // The dialog is queued on the main thread and this method returns at once; the
                    // login cache is cleared and LoginPage is shown only when the user confirms.
                    UiUtil.Confirm($@"登录信息失效，请重新登录", "确定", () =>
                    {
                        DataContext.Instance.AuthInfoCache.ClearLoginInfo();
                        Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
                    });
                    return;
                }
            }
        }

        public async Task After(HttpProxyHookContext info, XActionResult rslt)
        {
            ProccessAfterRsltCode(info, rslt.C);
        }

        public async Task After<T>(HttpProxyHookContext info, XActionResult<T> rslt)
        {
            ProccessAfterRsltCode(info, rslt.C);
        }

        public async Task<Error> Before(HttpProxyHookContext info)
        {
            return await Task.FromResult(new Error());
        }

        public bool SvrCerCustomValidationCallback(HttpProxyHookContext info, System.Net.Http.HttpRequestMessage reqMsg, System.Security.Cryptography.X509Certificates.X509Certificate2 x509Cer2, System.Security.Cryptography.X509Certificates.X509Chain x509Chain, System.Net.Security.SslPolicyErrors sslPolicyErr)
        {
            // Any SslPolicyErrors flag, such as a name mismatch or an untrusted chain, makes this
            // return false and rejects the connection.
            return System.Net.Security.SslPolicyErrors.None == sslPolicyErr;
        }
    }
}
