/*
 * Async service contract that binds a device, with the BindDevRes carried inside the
 * XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.res;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.dev
{
    public interface IDevAddAsyncSvc
    {
        public Task<XActionResult<BindDevRes>> BindDeviceAsync(BindDevReq req);
    }
}
