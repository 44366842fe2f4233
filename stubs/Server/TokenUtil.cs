// Stands in for the cloud service: JWT-style tokens (HS256) whose claims are a TokenInfo.
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using ns.lib.common;
using ns.tellania.cmn.error;
using ns.tellania.xplatformauth;
using ns.tellania.xplatformauth.service;

namespace elsalin.Server
{
    public class TokenUtil : ITokenUtil
    {
        public const string Issuer = "elsalin.svc";
        public const string Audience = "elsalin.app";

        protected string secureKey;

        public TokenUtil(string secureKey)
        {
            this.secureKey = secureKey;
        }

        public int GetExpireSec()
        {
            return 30 * 24 * 3600;
        }

        public string GenerateToken(string session, string from, string secureKey)
        {
            long now = TimeHelper.GetNowTimeStamp();
            var info = new TokenInfo { Sid = session, From = from, Iss = Issuer, Aud = Audience, Nbf = now, Exp = now + GetExpireSec() };
            string unsigned = B64Url("{\"alg\":\"HS256\",\"typ\":\"JWT\"}") + "." + B64Url(JsonConvert.SerializeObject(info));
            return unsigned + "." + Sign(unsigned, secureKey);
        }

        public Error VerifyToken(string enToken, ref TokenInfo token)
        {
            string[] parts = (enToken ?? "").Split('.');
            if (parts.Length != 3 || parts[2] != Sign(parts[0] + "." + parts[1], secureKey))
            {
                return new Error((int)XPlatformAuthSvrErrCode.JwtTokenInfoErr);
            }
            token = JsonConvert.DeserializeObject<TokenInfo>(Encoding.UTF8.GetString(Convert.FromBase64String(parts[1].Replace('-', '+').Replace('_', '/').PadRight((parts[1].Length + 3) / 4 * 4, '='))));
            long now = TimeHelper.GetNowTimeStamp();
            if (string.IsNullOrEmpty(token?.Sid))
            {
                return new Error((int)XPlatformAuthSvrErrCode.JwtTokenSessionClaimMiss);
            }
            if (token.Iss != Issuer)
            {
                return new Error((int)XPlatformAuthSvrErrCode.JwtTokenIssureErr);
            }
            if (token.Aud != Audience)
            {
                return new Error((int)XPlatformAuthSvrErrCode.JwtTokenAudErr);
            }
            if (token.Nbf > now)
            {
                return new Error((int)XPlatformAuthSvrErrCode.JwtTokenNbfErr);
            }
            if (token.Exp <= now)
            {
                return new Error((int)XPlatformAuthSvrErrCode.JwtTokenExipred);
            }
            return new Error();
        }

        protected static string Sign(string data, string key)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return B64Url(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
            }
        }

        protected static string B64Url(string s)
        {
            return B64Url(Encoding.UTF8.GetBytes(s));
        }

        protected static string B64Url(byte[] b)
        {
            return Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
