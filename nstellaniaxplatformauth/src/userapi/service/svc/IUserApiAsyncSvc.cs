using System.Threading.Tasks;
using ns.tellania.cmn.actionResult;
using ns.tellania.usermng.user;
using ns.tellania.xplatformauth;

namespace ns.tellania.userapi.service.svc {

    /// <summary>
    /// Async counterpart of IUserApiTokenSvc.
    /// </summary>
    public interface IUserApiTokenAsyncSvc {
        Task<XActionResult<TokenInfo>> VerifySelfTokenAsync();
    }

    /// <summary>
    /// Async counterpart of IUserApiUserSvc.
    /// </summary>
    public interface IUserApiUserAsyncSvc {
        Task<XActionResult<XUser>> GetXUserAsync();
        Task<XActionResult> SelfUnregistAsync();
    }
}
