/*
 * Synchronous service contract that creates a device share and returns it in an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req.devshare;

namespace ns.tellania.xdevdata.service.svc.devshare
{
    public interface IDevShareAddSvc
    {
        public XActionResult<DevShare> AddDevShare(AddDevShareReq req);
    }
}
