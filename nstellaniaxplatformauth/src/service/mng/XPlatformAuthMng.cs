/*
 * Declares the manager layer for login and token checks. Each call returns an Error and writes its
 * data into a ref argument that the caller supplies.
 */
using Newtonsoft.Json;
using ns.tellania.cmn;
using ns.tellania.cmn.error;
using ns.tellania.xplatformauth.req;
using ns.tellania.xplatformauth.res;
using ns.tellania.xplatformauth.cache;
using ns.tellania.usermng;
using ns.tellania.usermng.user;


namespace ns.tellania.xplatformauth.service.mng {
    public interface IXPlatformAuthLoginMng {
        Error GetLoginInfo(string from, ref GetInfoRes res);
        Error LoginByNo(LoginReq req, ref LoginRes res);
        Error Logout(string sid);
    }

    /// <summary>
    /// Kept separate from the login manager, so a caller that only checks tokens needs only this
    /// method.
    /// </summary>
    public interface IXPlatformAuthTokenMng {
        Error VerifyJwtToken(string enToken, ref TokenInfo tokenInfo);
    }

}
