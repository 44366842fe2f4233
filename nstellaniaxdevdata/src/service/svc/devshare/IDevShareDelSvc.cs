/*
 * Synchronous service contract that deletes a device share named by a user request.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;

namespace ns.tellania.xdevdata.service.svc.devshare
{
    public interface IDevShareDelSvc
    {
        public XActionResult DelDevShare(UserGIdRequestReq req);
    }
}
