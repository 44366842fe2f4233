/*
 * Synchronous service contract that adds one XDevFIdBind and returns a non-generic XActionResult.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req.fid;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.svc.fidbind
{
    public interface IXDevFIdBindAddSvc
    {
        public XActionResult AddXDevFIdBind(XDevFIdBind? dfBind);
    }
}
