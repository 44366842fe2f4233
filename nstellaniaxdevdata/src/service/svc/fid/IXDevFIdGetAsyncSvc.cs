/*
 * Async service contract for reading an XDevFId, either by user and device GId or by a
 * CheckXDevFIdReq; IXDevFIdGetSvc has no synchronous form of the second.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.fid;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.fid
{
    public interface IXDevFIdGetAsyncSvc
    {
        public Task<XActionResult<XDevFId>> GetXDevFIdByDevGIdAsync(UserDevGIdReq req);
        public Task<XActionResult<XDevFId>> GetXDevFIdAsync(CheckXDevFIdReq req);
    }
}
