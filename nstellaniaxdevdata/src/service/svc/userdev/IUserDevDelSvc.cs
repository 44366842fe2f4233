/*
 * Synchronous service contract that deletes a user-device link named by a request.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;

namespace ns.tellania.xdevdata.service.svc.userdev
{
    public interface IUserDevDelSvc
    {
        public XActionResult DelUserDev(UserDevGIdReq req);
    }
}
