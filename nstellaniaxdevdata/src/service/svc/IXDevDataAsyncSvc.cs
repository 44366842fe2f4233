/*
 * Async service contract for requesting GIds and removing a user-device link, with each result
 * wrapped in an XActionResult task.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.req;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc
{
    public interface IXDevDataAsyncSvc
    {
        public Task<XActionResult<List<string>>> RequestGIdsAsync(RequestGIdsReq req);

        public Task<XActionResult> UserDelRelationShipWithDevAsync(UserDevGIdReq req);
    }
}
