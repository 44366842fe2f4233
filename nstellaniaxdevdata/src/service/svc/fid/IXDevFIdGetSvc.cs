/*
 * Synchronous service contract that reads a device's XDevFId by user and device GId.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.fid;

namespace ns.tellania.xdevdata.service.svc.fid
{
    public interface IXDevFIdGetSvc
    {
        public XActionResult<XDevFId> GetXDevFIdByDevGId(UserDevGIdReq req);
    }
}
