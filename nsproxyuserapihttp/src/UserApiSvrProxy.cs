/*
 * Forwards calls to a remote HTTP service by POSTing JSON to paths appended to the inherited
 * SvcBaseAddress, and returns the XActionResult that BaseHttpProxy.HttpPost produces. Each
 * interface operation comes as a pair: the async method awaits HttpPost directly, and the sync
 * method blocks on the same call's Result. Every request uses UTF-8, the application/json content
 * type and the value 30000 as the last HttpPost argument. The only state is what the base class
 * holds, which the constructor sets up from a settings dictionary before warming it with Preheat.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;
using ns.tellania.cmn;
using ns.tellania.cmn.actionResult;
using Newtonsoft.Json;
using ns.proxy.cmn.http;
using ns.tellania.userapi.service.svc;
using ns.tellania.usermng.service.svc;
using ns.tellania.usermng.req;
using ns.tellania.xplatformauth;
using ns.tellania.xplatformauth.service.svc;
using ns.tellania.xplatformauth.res;
using ns.tellania.xplatformauth.req;
using ns.tellania.usermng.user;
using ns.tellania.xpfapi.cmn.service.svc;
using ns.tellania.xpfapi.cmn.req;
using ns.tellania.xpfapi.cmn.res;
using ns.tellania.xregist.service.svc;

namespace ns.proxy.userapi.http
{
    /// <summary>
    /// One proxy object serves all the listed sync and async service interfaces, so a single
    /// configured instance can be handed to any of them.
    /// </summary>
    public class UserApiSvrProxy:BaseHttpProxy,
        IBasicTransSvc,
        IBasicTransAsyncSvc,
        IUserApiTokenSvc,
        IUserApiTokenAsyncSvc,
        IUserApiUserSvc,
        IUserApiUserAsyncSvc,
        ICheckUserSvc,
        ICheckUserAsyncSvc,
        IEditUserSvc,
        IEditUserAsyncSvc,
        IXPlatformAuthLoginSvc,
        IXPlatformAuthLoginAsyncSvc,
        IPasswordSvc,
        IPasswordAsyncSvc,
        IRegistSvc,
        IRegistAsyncSvc,
        IXRegistVerifyCodeSvc,
        IXRegistVerifyCodeAsyncSvc
    {
        /// <summary>
        /// Serializes the request with ToJson and blocks until the POST finishes; reading Result on
        /// a faulted task throws an AggregateException rather than the inner exception.
        /// </summary>
        public XActionResult<GetXBasicTransRes> GetBasicTransInfo(GetXBasicTransReq req)
        {
            return base.HttpPost<GetXBasicTransRes>(this.SvcBaseAddress + "/trans/BasicTrans/GetBasicTransInfo", req.ToJson(), Encoding.UTF8, "application/json", 30000).Result;
        }

        /// <summary>
        /// Same endpoint and body as GetBasicTransInfo, but returns the pending task so the
        /// caller's thread is not blocked.
        /// </summary>
        public async Task<XActionResult<GetXBasicTransRes>> GetBasicTransInfoAsync(GetXBasicTransReq req)
        {
            return await base.HttpPost<GetXBasicTransRes>(this.SvcBaseAddress + "/trans/BasicTrans/GetBasicTransInfo", req.ToJson(), Encoding.UTF8, "application/json", 30000);
        }


        /// <summary>
        /// The settings dictionary goes to BaseHttpProxy, which runs before this body, so the base
        /// is initialised by the time Preheat is called.
        /// </summary>
        public UserApiSvrProxy(Dictionary<string, string> pas) : base(pas)
        {
            // Preheat runs once per instance here, before any caller can invoke the POST methods.
            base.Preheat();
        }


        /// <summary>
        /// Sends an empty body, so the endpoint gets no request data from this method; any identity
        /// it checks must come from what BaseHttpProxy adds to the request.
        /// </summary>
        public XActionResult<TokenInfo> VerifySelfToken()
        {
            return base.HttpPost<TokenInfo>(this.SvcBaseAddress + "/UserApiToken/VerifySelfToken", "", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult<TokenInfo>> VerifySelfTokenAsync()
        {
            return await base.HttpPost<TokenInfo>(this.SvcBaseAddress + "/UserApiToken/VerifySelfToken", "", Encoding.UTF8, "application/json", 30000);
        }


        /// <summary>
        /// Like VerifySelfToken, posts an empty body and deserializes the reply into an XUser.
        /// </summary>
        public XActionResult<XUser> GetXUser()
        {
            return base.HttpPost<XUser>(this.SvcBaseAddress + "/UserApiUser/GetXUser", "", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult<XUser>> GetXUserAsync()
        {
            return await base.HttpPost<XUser>(this.SvcBaseAddress + "/UserApiUser/GetXUser", "", Encoding.UTF8, "application/json", 30000);
        }
        /// <summary>
        /// The POST is typed as XUser, but the method returns the non-generic XActionResult, so
        /// callers of SelfUnregist and SelfUnregistAsync see only the untyped result.
        /// </summary>
        public XActionResult SelfUnregist()
        {
            return base.HttpPost<XUser>(this.SvcBaseAddress + "/UserApiUser/SelfUnregist", "", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult> SelfUnregistAsync()
        {
            return await base.HttpPost<XUser>(this.SvcBaseAddress + "/UserApiUser/SelfUnregist", "", Encoding.UTF8, "application/json", 30000);
        }






        
        /// <summary>
        /// The number is wrapped in double quotes so the body is sent as a bare JSON string rather
        /// than an object, and the reply is read as an int.
        /// </summary>
        public XActionResult<int> IsPhoneNoUsed(string no)
        {
            return base.HttpPost<int>(this.SvcBaseAddress + "/usermng/checkuser/IsPhoneNoUsed", "\"" + no + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult<int>> IsPhoneNoUsedAsync(string no)
        {
            return await base.HttpPost<int>(this.SvcBaseAddress + "/usermng/checkuser/IsPhoneNoUsed", "\"" + no + "\"", Encoding.UTF8, "application/json", 30000);
        }







        /// <summary>
        /// Uses JsonConvert.SerializeObject instead of ToJson, and the untyped HttpPost overload,
        /// since only success or failure is returned.
        /// </summary>
        public XActionResult ChangeName(ChangeNameReq req)
        {
            return base.HttpPost(this.SvcBaseAddress + "/usermng/edituser/ChangeName", JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult> ChangeNameAsync(ChangeNameReq req)
        {
            return await base.HttpPost(this.SvcBaseAddress + "/usermng/edituser/ChangeName", JsonConvert.SerializeObject(req), Encoding.UTF8, "application/json", 30000);
        }



        /// <summary>
        /// The auth string is sent as a quoted JSON string; although the POST is typed as string,
        /// only the untyped result reaches the caller.
        /// </summary>
        public XActionResult ChangePassword(string auth)
        {
            return base.HttpPost<string>(this.SvcBaseAddress + "/usermng/edituser/ChangePassword", "\"" + auth + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult> ChangePasswordAsync(string auth)
        {
            return await base.HttpPost<string>(this.SvcBaseAddress + "/usermng/edituser/ChangePassword", "\"" + auth + "\"", Encoding.UTF8, "application/json", 30000);
        }
        /// <summary>
        /// Same pattern as ChangePassword, posting the quoted auth string to the SetPasswordByNo
        /// path and returning only the untyped result.
        /// </summary>
        public XActionResult SetPasswordByNo(string auth)
        {
            return base.HttpPost<string>(this.SvcBaseAddress + "/usermng/edituser/SetPasswordByNo", "\"" + auth + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult> SetPasswordByNoAsync(string auth)
        {
            return await base.HttpPost<string>(this.SvcBaseAddress + "/usermng/edituser/SetPasswordByNo", "\"" + auth + "\"", Encoding.UTF8, "application/json", 30000);
        }



        /// <summary>
        /// The from value is quoted into a JSON string body, and the reply is deserialized into
        /// GetInfoRes.
        /// </summary>
        public XActionResult<GetInfoRes> GetLoginInfo(string from)
        {
            return base.HttpPost<GetInfoRes>(this.SvcBaseAddress + "/xplatformauth/jwt/Login/GetLoginInfo", "\"" + from + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult<GetInfoRes>> GetLoginInfoAsync(string from)
        {
            return await base.HttpPost<GetInfoRes>(this.SvcBaseAddress + "/xplatformauth/jwt/Login/GetLoginInfo", "\"" + from + "\"", Encoding.UTF8, "application/json", 30000);
        }

        /// <summary>
        /// The LoginReq is serialized with ToJson, and the reply is read as LoginRes.
        /// </summary>
        public XActionResult<LoginRes> LoginByNo(LoginReq req)
        {
            return base.HttpPost<LoginRes>(this.SvcBaseAddress + "/xplatformauth/jwt/Login/LoginByNo", req.ToJson(), Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult<LoginRes>> LoginByNoAsync(LoginReq req)
        {
            return await base.HttpPost<LoginRes>(this.SvcBaseAddress + "/xplatformauth/jwt/Login/LoginByNo", req.ToJson(), Encoding.UTF8, "application/json", 30000);
        }

        /// <summary>
        /// The sid is quoted into a JSON string and posted with the untyped overload, so no payload
        /// is read back.
        /// </summary>
        public XActionResult Logout(string sid)
        {
            return base.HttpPost(this.SvcBaseAddress + "/xplatformauth/jwt/Login/Logout", "\"" + sid + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult> LogoutAsync(string sid)
        {
            return await base.HttpPost(this.SvcBaseAddress + "/xplatformauth/jwt/Login/Logout", "\"" + sid + "\"", Encoding.UTF8, "application/json", 30000);
        }




        /// <summary>
        /// The auth string is quoted and posted under the xregist path; the string reply is not
        /// passed on, only the untyped result.
        /// </summary>
        public XActionResult ResetPasswordBySmsVerifyCode(string auth)
        {
            return base.HttpPost<string>(this.SvcBaseAddress + "/xregist/password/ResetPasswordBySmsVerifyCode", "\"" + auth + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult> ResetPasswordBySmsVerifyCodeAsync(string auth)
        {
            return await base.HttpPost<string>(this.SvcBaseAddress + "/xregist/password/ResetPasswordBySmsVerifyCode", "\"" + auth + "\"", Encoding.UTF8, "application/json", 30000);
        }





        /// <summary>
        /// Unlike the password methods, this keeps the string payload, returning
        /// XActionResult&lt;string&gt; to the caller.
        /// </summary>
        public XActionResult<string> NoRegist(string auth)
        {
            return base.HttpPost<string>(this.SvcBaseAddress + "/xregist/regist/NoRegist", "\"" + auth + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult<string>> NoRegistAsync(string auth)
        {
            return await base.HttpPost<string>(this.SvcBaseAddress + "/xregist/regist/NoRegist", "\"" + auth + "\"", Encoding.UTF8, "application/json", 30000);
        }



        /// <summary>
        /// The from value is quoted into a JSON string and the reply is returned as a string; this
        /// posts to the xregist verifycode GetInfo path, separate from GetLoginInfo's path.
        /// </summary>
        public XActionResult<string> GetInfo(string from)
        {
            return base.HttpPost<string>(this.SvcBaseAddress + "/xregist/verifycode/GetInfo", "\"" + from + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult<string>> GetInfoAsync(string from)
        {
            return await base.HttpPost<string>(this.SvcBaseAddress + "/xregist/verifycode/GetInfo", "\"" + from + "\"", Encoding.UTF8, "application/json", 30000);
        }


        /// <summary>
        /// The request text is quoted into a JSON string body, and the string reply is returned
        /// unchanged inside the result.
        /// </summary>
        public XActionResult<string> RequestSmsVerifyCode(string request)
        {
            return base.HttpPost<string>(this.SvcBaseAddress + "/xregist/verifycode/RequestSmsVerifyCode", "\"" + request + "\"", Encoding.UTF8, "application/json", 30000).Result;
        }
        public async Task<XActionResult<string>> RequestSmsVerifyCodeAsync(string request)
        {
            return await base.HttpPost<string>(this.SvcBaseAddress + "/xregist/verifycode/RequestSmsVerifyCode", "\"" + request + "\"", Encoding.UTF8, "application/json", 30000);
        }

    }
}
