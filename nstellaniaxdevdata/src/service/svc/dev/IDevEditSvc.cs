/*
 * Synchronous service contract for renaming a device or updating its info, each returning an XDev
 * in an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.req.dev;

namespace ns.tellania.xdevdata.service.svc.dev
{
    public interface IDevEditSvc
    {
        public XActionResult<XDev> UpdateName(UpdateXDevNameReq req);
        public XActionResult<XDev> UpdateInfo(UpdateXDevInfoReq req);
    }
}
