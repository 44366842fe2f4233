/*
 * Synchronous service contract that binds a device and returns BindDevRes inside an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.svc.dev
{
    public interface IDevAddSvc
    {
        public XActionResult<BindDevRes> BindDevice(BindDevReq req);
    }
}
