// Stands in for the cloud service: users, phone links, SMS verify codes, login sessions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using ns.lib.common.encrypt;
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.tellania.thirdsms;
using ns.tellania.thirdsms.res;
using ns.tellania.thirdsms.verifycode;
using ns.tellania.usermng;
using ns.tellania.usermng.req;
using ns.tellania.usermng.user;
using ns.tellania.xpfapi.cmn.config;
using ns.tellania.xplatformauth;
using ns.tellania.xplatformauth.cache;
using ns.tellania.xplatformauth.req;
using ns.tellania.xplatformauth.res;
using ns.tellania.xplatformauth.service;
using ns.tellania.xregist;
using ns.tellania.xregist.req;
using ns.tellania.xregist.res;

namespace elsalin.Server
{
    public class UserSvc : SvcBase
    {
        protected XBasicTransSvrCfg cfg;
        protected IGarsatorEncrypt encrypt;
        protected string tokenKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        protected ITokenUtil tokenUtil;
        protected VerifyCodeRule codeRule = new VerifyCodeRule { CodeLength = 6, ExpireMs = 5 * 60 * 1000, MaxUsedTimes = 1 };

        protected Dictionary<string, UserInfo> users = new Dictionary<string, UserInfo>();
        // by phone number "<cc> <no>"
        protected Dictionary<string, UserNoLinkInfo> noLinks = new Dictionary<string, UserNoLinkInfo>();
        protected Dictionary<string, SessionCacheUnit> sessions = new Dictionary<string, SessionCacheUnit>();
        // by tms: the client echoes the tms of GetInfo, not its seq
        protected Dictionary<long, XRegGetRegInfoRes> regInfos = new Dictionary<long, XRegGetRegInfoRes>();
        protected Dictionary<string, VerifyCodeSmsInfo> codes = new Dictionary<string, VerifyCodeSmsInfo>();

        public UserSvc(XBasicTransSvrCfg cfg, IGarsatorEncrypt encrypt)
        {
            this.cfg = cfg;
            this.encrypt = encrypt;
            tokenUtil = new TokenUtil(tokenKey);
        }

        /// <summary>
        /// Code of the last SMS sent to the number, or null.
        /// </summary>
        public string LastSmsCode(string no)
        {
            return codes.Values.Where(s => s.No == no).OrderBy(s => s.AddTime).LastOrDefault()?.Code;
        }

        /// <summary>
        /// Checks the Bearer token and fills the call's session; a re-login code on failure.
        /// </summary>
        public int CheckToken(string authorization, Call call)
        {
            const string prefix = "Bearer ";
            if (string.IsNullOrEmpty(authorization) || !authorization.StartsWith(prefix))
            {
                return (int)XPlatformAuthSvrErrCode.NoJwtTokenInHeader;
            }
            TokenInfo token = null;
            Error err = tokenUtil.VerifyToken(authorization.Substring(prefix.Length), ref token);
            if (!err.IsSuccess())
            {
                return err.No;
            }
            SessionCacheUnit se;
            if (!sessions.TryGetValue(token.Sid, out se))
            {
                return (int)XPlatformAuthSvrErrCode.SidCacheNotExists;
            }
            call.Session = se;
            call.Token = token;
            return 0;
        }

        public XActionResult IsPhoneNoUsed(Call call)
        {
            return Ok(noLinks.ContainsKey(call.Arg<string>() ?? "") ? 1 : 0);
        }

        public XActionResult GetInfo(Call call)
        {
            long tms = Now();
            while (regInfos.ContainsKey(tms))
            {
                tms++;
            }
            var res = new XRegGetRegInfoRes(RandomNumberGenerator.GetBytes(16), cfg.PublicKey, tms) { Seq = RandomNumberGenerator.GetInt32(100000, 999999) };
            regInfos[tms] = res;
            return Ok(Convert.ToBase64String(encrypt.Mask(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(res)))));
        }

        public XActionResult RequestSmsVerifyCode(Call call)
        {
            XRegReqSmsVerCodeReq req = Unpack<XRegReqSmsVerCodeReq>(call.Arg<string>());
            XRegGetRegInfoRes info;
            if (req == null || !regInfos.TryGetValue(req.Tms, out info))
            {
                return Fail((int)XRegistSvrErrCode.NoRegistAuthDecodeFailed);
            }
            XRegReqVerifyCodeAuth auth = Parse<XRegReqVerifyCodeAuth>(() => Encoding.UTF8.GetString(BasicTransSvrCore.Xor(Convert.FromBase64String(req.Auth), info.Tab)));
            if (!XRegReqVerifyCodeAuth.IsLegal(auth))
            {
                return Fail((int)XRegistSvrErrCode.NoRegistInfoIlegal);
            }
            bool used = noLinks.ContainsKey(auth.No);
            if (auth.Operation == XRegistVerifyCodeOperation.NoRegist && used)
            {
                return Fail((int)UserMngSvrErrCode.NoAlreadyUsed);
            }
            if (auth.Operation == XRegistVerifyCodeOperation.SetPasswordByNo && !used)
            {
                return Fail((int)UserMngSvrErrCode.UserNotExist);
            }
            regInfos.Remove(req.Tms);
            long now = Now();
            var sms = new VerifyCodeSmsInfo
            {
                SeqGId = Guid.NewGuid().ToString(), No = auth.No, Operation = auth.Operation, From = auth.From,
                PlatformCode = "console", Code = RandomNumberGenerator.GetInt32(0, (int)Math.Pow(10, codeRule.CodeLength)).ToString("D" + codeRule.CodeLength),
                State = (byte)VerifyCodeSmsState.SendSuccess, AddTime = now, LastModify = now
            };
            codes[sms.SeqGId] = sms;
            // The SMS provider's part.
            Console.WriteLine($"SMS {sms.No} code {sms.Code}");
            string res = JsonConvert.SerializeObject(new RequestVerifyCodeRes(sms.SeqGId, codeRule.ExpireMs));
            return Ok(Convert.ToBase64String(BasicTransSvrCore.Xor(Encoding.UTF8.GetBytes(res), info.Tab)));
        }

        public XActionResult NoRegist(Call call)
        {
            XRegNoRegistReq req = Unpack<XRegNoRegistReq>(call.Arg<string>());
            if (!XRegNoRegistReq.IeLegal(req))
            {
                return Fail((int)XRegistSvrErrCode.NoRegistInfoIlegal);
            }
            if (noLinks.ContainsKey(req.No))
            {
                return Fail((int)UserMngSvrErrCode.NoAlreadyUsed);
            }
            int no = UseCode(req.SeqGId, req.No, XRegistVerifyCodeOperation.NoRegist, req.From, req.Code);
            if (no < 0)
            {
                return Fail(no);
            }
            long now = Now();
            var user = new UserInfo { GId = Guid.NewGuid().ToString(), OGId = "", Name = req.No, Pwd = req.Pwd, State = (byte)UserState.Normal, From = req.From, AddTime = now, LastModify = now };
            users[user.GId] = user;
            noLinks[req.No] = new UserNoLinkInfo { UserGId = user.GId, No = req.No, From = req.From, AddTime = now, LastModify = now };
            return Ok(user.GId);
        }

        public XActionResult ResetPasswordBySmsVerifyCode(Call call)
        {
            XRegChangePwdByNoReq req = Unpack<XRegChangePwdByNoReq>(call.Arg<string>());
            if (!XRegChangePwdByNoReq.IsLegal(req))
            {
                return Fail((int)XRegistSvrErrCode.NoRegistInfoIlegal);
            }
            UserNoLinkInfo link;
            if (!noLinks.TryGetValue(req.No, out link))
            {
                return Fail((int)UserMngSvrErrCode.UserNotExist);
            }
            int no = UseCode(req.SeqGId, req.No, XRegistVerifyCodeOperation.SetPasswordByNo, req.From, req.Code);
            if (no < 0)
            {
                return Fail(no);
            }
            return SetPwd(link.UserGId, req.Pwd);
        }

        public XActionResult GetLoginInfo(Call call)
        {
            return Ok(new GetInfoRes(Now(), cfg.PublicKey));
        }

        public XActionResult LoginByNo(Call call)
        {
            LoginReq req = call.Arg<LoginReq>();
            if (!LoginReq.IsLegal(req))
            {
                return Fail((int)CmnErrCode.ParamInvalid);
            }
            NoPwdAuthReq auth = Unpack<NoPwdAuthReq>(req.Auth);
            if (auth == null)
            {
                return Fail((int)UserMngSvrErrCode.DecodeAuthErr);
            }
            if (!NoPwdAuthReq.IsLegal(auth))
            {
                return Fail((int)UserMngSvrErrCode.AuthInfoIlegal);
            }
            UserNoLinkInfo link;
            if (!noLinks.TryGetValue(auth.No, out link))
            {
                return Fail((int)UserMngSvrErrCode.NoLinkInfoNotExist);
            }
            UserInfo user;
            if (!users.TryGetValue(link.UserGId, out user))
            {
                return Fail((int)UserMngSvrErrCode.UserInfoNotExist);
            }
            if (user.State != (byte)UserState.Normal)
            {
                return Fail((int)UserMngSvrErrCode.UserNotInNormalState);
            }
            if (user.Pwd != auth.Pwd)
            {
                return Fail((int)UserMngSvrErrCode.PasswordNotMatch);
            }
            var se = new SessionCacheUnit { Sid = Guid.NewGuid().ToString(), Tms = Now(), UserGId = user.GId, From = req.From, LoginWay = (byte)LoginWayDef.UserPassword };
            sessions[se.Sid] = se;
            var xuser = new XUser { GId = user.GId, OGId = user.OGId, Name = user.Name, State = user.State, From = user.From, AddTime = user.AddTime, LastModify = user.LastModify, NoLink = link };
            return Ok(new LoginRes(tokenUtil.GenerateToken(se.Sid, se.From, tokenKey), xuser));
        }

        /// <summary>
        /// Needs no login: the app also logs out after a password reset, logged in or not.
        /// </summary>
        public XActionResult Logout(Call call)
        {
            sessions.Remove(call.Arg<string>() ?? "");
            return Ok();
        }

        public XActionResult VerifySelfToken(Call call)
        {
            return Ok(call.Token);
        }

        public XActionResult ChangePassword(Call call)
        {
            ChangePwdReq req = Unpack<ChangePwdReq>(call.Arg<string>());
            if (!ChangePwdReq.IsLegal(req))
            {
                return Fail((int)UserMngSvrErrCode.AuthInfoIlegal);
            }
            if (req.UserGId != call.Session.UserGId)
            {
                return Fail((int)UserMngSvrErrCode.UserIlegal);
            }
            if (users[req.UserGId].Pwd != req.OldPwd)
            {
                return Fail((int)UserMngSvrErrCode.PasswordNotMatch);
            }
            return SetPwd(req.UserGId, req.NewPwd);
        }

        public XActionResult SetPasswordByNo(Call call)
        {
            SetPwdByNoReq req = Unpack<SetPwdByNoReq>(call.Arg<string>());
            if (!SetPwdByNoReq.IsLegal(req))
            {
                return Fail((int)UserMngSvrErrCode.AuthInfoIlegal);
            }
            UserNoLinkInfo link;
            if (!noLinks.TryGetValue(req.No, out link))
            {
                return Fail((int)UserMngSvrErrCode.NoLinkInfoNotExist);
            }
            if (link.UserGId != call.Session.UserGId)
            {
                return Fail((int)UserMngSvrErrCode.NoLinkNotMatchUserInfo);
            }
            return SetPwd(link.UserGId, req.Pwd);
        }

        /// <summary>
        /// The user is kept as Unregist; the number is free again and every session ends.
        /// </summary>
        public XActionResult SelfUnregist(Call call)
        {
            string gid = call.Session.UserGId;
            users[gid].State = (byte)UserState.Unregist;
            users[gid].LastModify = Now();
            foreach (var no in noLinks.Where(kv => kv.Value.UserGId == gid).Select(kv => kv.Key).ToList())
            {
                noLinks.Remove(no);
            }
            foreach (var sid in sessions.Where(kv => kv.Value.UserGId == gid).Select(kv => kv.Key).ToList())
            {
                sessions.Remove(sid);
            }
            return Ok();
        }

        protected XActionResult SetPwd(string userGId, string pwd)
        {
            users[userGId].Pwd = pwd;
            users[userGId].LastModify = Now();
            return Ok();
        }

        /// <summary>
        /// Checks a verify code against its SMS record and uses it up.
        /// </summary>
        protected int UseCode(string seqGId, string no, string operation, string from, string code)
        {
            VerifyCodeSmsInfo sms;
            if (!codes.TryGetValue(seqGId ?? "", out sms))
            {
                return (int)ThirdSmsSvrErrCode.VerifyCodeSmsNotExists;
            }
            if (sms.State == (byte)VerifyCodeSmsState.Used)
            {
                return (int)ThirdSmsSvrErrCode.VerifyCodeUsed;
            }
            if (sms.State != (byte)VerifyCodeSmsState.SendSuccess)
            {
                return (int)ThirdSmsSvrErrCode.VerifyCodeStateIlegal;
            }
            if (Now() - sms.AddTime > codeRule.ExpireMs)
            {
                return (int)ThirdSmsSvrErrCode.VerifyCodeTimeout;
            }
            if (sms.No != no || sms.Operation != operation || sms.From != from)
            {
                return (int)ThirdSmsSvrErrCode.NotMatchAllInfo;
            }
            if (sms.Code != code)
            {
                return (int)ThirdSmsSvrErrCode.VerifyCodeError;
            }
            sms.UseTimes++;
            if (sms.UseTimes >= codeRule.MaxUsedTimes)
            {
                sms.State = (byte)VerifyCodeSmsState.Used;
            }
            sms.LastModify = Now();
            return 0;
        }

        /// <summary>
        /// Undoes the app's PackAuth: base64 of XDREncrypt with the public key; null if it fails.
        /// </summary>
        protected T Unpack<T>(string auth) where T : class
        {
            return Parse<T>(() => Encoding.UTF8.GetString(encrypt.Decrypt(cfg.PrivateKey, Convert.FromBase64String(auth))));
        }
    }
}
