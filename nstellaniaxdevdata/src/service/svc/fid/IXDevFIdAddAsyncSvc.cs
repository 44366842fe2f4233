/*
 * Async service contract that adds or updates a device FId from a request and yields the XDevFId
 * in an XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req.fid;
using ns.tellania.xdevdata.res;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.fid
{
    public interface IXDevFIdAddAsyncSvc
    {
        public Task<XActionResult<XDevFId>> AddOrUpdateXDevFIdAsync(AddXDevFIdReq req);
    }
}
