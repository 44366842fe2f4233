/*
 * Async service contract that adds one XDevFIdBind and yields a non-generic XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.fid;
using ns.tellania.xdevdata.res;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.fidbind
{
    public interface IXDevFIdBindAddAsyncSvc
    {
        public Task<XActionResult> AddXDevFIdBindAsync(XDevFIdBind? dfBind);
    }
}
