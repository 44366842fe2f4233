/*
 * Async service contract that lists every share of a device named by a user and device GId
 * request.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.devshare
{
    public interface IDevShareGetAsyncSvc
    {
        public Task<XActionResult<List<DevShare>>> GetDevAllShareAsync(UserDevGIdReq req);
    }
}
