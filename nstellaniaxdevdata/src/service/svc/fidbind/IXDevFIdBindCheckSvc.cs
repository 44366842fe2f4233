/*
 * Synchronous service contract that checks a device binding by fid and returns an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.fid;

namespace ns.tellania.xdevdata.service.svc.fidbind
{
    public interface IXDevFIdBindCheckSvc
    {
        public XActionResult CheckBindXDevByFId(CheckBindXDevByFIdReq req);
    }
}
