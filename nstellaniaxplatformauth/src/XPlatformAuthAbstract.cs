/*
 * Defines the login ways a session can record and this auth service's error codes, which are
 * negative numbers within the Start to End range.
 */
using ns.tellania.cmn;

namespace ns.tellania.xplatformauth {/*Business */

    /// <summary>
    /// Its underlying type is byte, the same type as the LoginWay field of SessionCacheUnit.
    /// </summary>
    public enum LoginWayDef : byte {
        UserPassword = 0,
        NoPassword = 1,
        NoSmsVerifyCode = 2,
        Weixin = 3,
    }

    public enum XPlatformAuthSvrErrCode {
        /// <summary>
        /// Start and End bound the range, and the real codes count upward one at a time from Start
        /// plus one.
        /// </summary>
        Start = -31400,
        SvcNotOnline = -31399,
        TokenSvcNotOnline = -31398,
        SidCacheSvcNotOnline = -31397,
        AuthorizeFailed = -31396,
        GetPublicKeyNull = -31395,
        NoJwtTokenInHeader = -31394,
        JwtTokenSessionClaimMiss = -31393,
        SidCacheNotExists = -31392,
        JwtTokenIssureErr = -31391,
        JwtTokenAudErr = -31390,
        JwtTokenNbfErr = -31389,
        JwtTokenExipred = -31388,
        JwtTokenInfoErr = -31387,
        End = -31201,
    }
}
