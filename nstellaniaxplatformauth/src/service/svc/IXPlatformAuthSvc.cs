/*
 * Declares the service layer, which offers the same login and token operations as the managers but
 * returns XActionResult wrappers instead of an Error plus a ref output.
 */
using System.Net.Http;
using ns.tellania.cmn;
using ns.tellania.cmn.error;
using ns.tellania.cmn.actionResult;
using ns.tellania.xplatformauth.req;
using ns.tellania.xplatformauth.res;

namespace ns.tellania.xplatformauth.service.svc {/*Application/Service */

    public interface IXPlatformAuthLoginSvc {
        XActionResult<GetInfoRes> GetLoginInfo(string from);
        XActionResult<LoginRes> LoginByNo(LoginReq req);
        /// <summary>
        /// Uses the non-generic result because logout returns no data.
        /// </summary>
        XActionResult Logout(string sid);
    }

    public interface IXPlatformAuthTokenSvc {
        XActionResult<TokenInfo> VerifyJwtToken(string enToken);
    }
}
