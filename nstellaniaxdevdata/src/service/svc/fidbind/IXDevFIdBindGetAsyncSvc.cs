/*
 * Async service contract that lists a device's FId bindings as an IList, by user and device GId.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ns.tellania.xdevdata.service.svc.fidbind
{
    public interface IXDevFIdBindGetAsyncSvc
    {
        public Task<XActionResult<IList<XDevFIdBind>>> GetXDevFIdBindByDevGIdAsync(UserDevGIdReq req);
    }
}
