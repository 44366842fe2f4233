/*
 * Async service contract that creates a device share from a request and yields the DevShare in an
 * XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req.devshare;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.devshare
{
    public interface IDevShareAddAsyncSvc
    {
        public Task<XActionResult<DevShare>> AddDevShareAsync(AddDevShareReq req);
    }
}
