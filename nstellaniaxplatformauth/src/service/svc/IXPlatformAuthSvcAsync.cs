/*
 * Task-returning versions of the service interfaces, with the same operations, inputs and
 * XActionResult result types, for callers that await them.
 */
using System.Threading.Tasks;
using ns.tellania.cmn;
using ns.tellania.cmn.error;
using ns.tellania.usermng.user;
using ns.tellania.cmn.actionResult;
using ns.tellania.xplatformauth.req;
using ns.tellania.xplatformauth.res;

namespace ns.tellania.xplatformauth.service.svc {/*Application/Service */

    public interface IXPlatformAuthLoginAsyncSvc {
        Task<XActionResult<GetInfoRes>> GetLoginInfoAsync(string from);
        Task<XActionResult<LoginRes>> LoginByNoAsync(LoginReq req);
        Task<XActionResult> LogoutAsync(string sid);
    }

    public interface IXPlatformAuthTokenAsyncSvc {
        /// <summary>
        /// Performs the same check as VerifyJwtToken in the synchronous interface but returns its
        /// result through a Task.
        /// </summary>
        Task<XActionResult<TokenInfo>> VerifyJwtTokenAsync(string enToken);
    }
}
