/*
 * Async service contract that checks a device binding by fid and yields a non-generic
 * XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.bt;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.fid;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.fidbind
{
    public interface IXDevFIdBindCheckAsyncSvc
    {
        Task<XActionResult> CheckBindXDevByFIdAsync(CheckBindXDevByFIdReq req);
    }
}
