/*
 * Async service contract for renaming a device and updating its info; each task yields an XDev
 * inside an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.req.dev;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.dev
{
    public interface IDevEditAsyncSvc
    {
        public Task<XActionResult<XDev>> UpdateNameAsync(UpdateXDevNameReq req );
        public Task<XActionResult<XDev>> UpdateInfoAsync(UpdateXDevInfoReq req);
    }
}
