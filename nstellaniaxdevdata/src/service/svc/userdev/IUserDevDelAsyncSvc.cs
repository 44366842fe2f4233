/*
 * Async service contract that deletes a user-device link named by a request and yields an
 * XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.bt;
using ns.tellania.xdevdata.req;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.userdev
{
    public interface IUserDevDelAsyncSvc
    {
        Task<XActionResult> DelUserDevAsync(UserDevGIdReq req);
    }
}
