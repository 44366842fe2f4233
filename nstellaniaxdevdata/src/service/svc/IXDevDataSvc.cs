/*
 * Synchronous service contract for requesting GIds and removing a user-device link, returning
 * XActionResult in place of Error and ref.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.res;
using ns.tellania.xdevdata.req;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.svc
{
    public interface IXDevDataSvc
    {
        public XActionResult<List<string>> RequestGIds(RequestGIdsReq req);
        public XActionResult UserDelRelationShipWithDev(UserDevGIdReq req);
    }
}
