/*
 * Synchronous service contract that lists every share of a device named by a user-device request.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.svc.devshare
{
    public interface IDevShareGetSvc
    {
        public XActionResult<List<DevShare>> GetDevAllShare(UserDevGIdReq req);
    }
}
