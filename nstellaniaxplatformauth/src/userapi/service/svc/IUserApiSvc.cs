using ns.tellania.cmn.actionResult;
using ns.tellania.usermng.user;
using ns.tellania.xplatformauth;

namespace ns.tellania.userapi.service.svc {

    /// <summary>
    /// Checks the caller's own token.
    /// </summary>
    public interface IUserApiTokenSvc {
        XActionResult<TokenInfo> VerifySelfToken();
    }

    /// <summary>
    /// The caller's own user: read it, or unregister it.
    /// </summary>
    public interface IUserApiUserSvc {
        XActionResult<XUser> GetXUser();
        XActionResult SelfUnregist();
    }
}
