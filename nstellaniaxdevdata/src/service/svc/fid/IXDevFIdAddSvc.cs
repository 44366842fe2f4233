/*
 * Synchronous service contract that adds or updates a device FId and returns the XDevFId in an
 * XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req.fid;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.svc.fid
{
    public interface IXDevFIdAddSvc
    {
        public XActionResult<XDevFId> AddOrUpdateXDevFId(AddXDevFIdReq req);
    }
}
