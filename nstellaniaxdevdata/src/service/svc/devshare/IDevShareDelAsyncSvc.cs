/*
 * Async service contract that deletes a device share named by a user request.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.devshare
{
    public interface IDevShareDelAsyncSvc
    {
        public Task<XActionResult> DelDevShareAsync(UserGIdRequestReq req);
    }
}
