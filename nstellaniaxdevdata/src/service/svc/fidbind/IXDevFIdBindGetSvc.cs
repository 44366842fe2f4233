/*
 * Synchronous service contract that lists a device's FId bindings by user and device GId.
 */
using ns.tellania.cmn.actionResult;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.svc.fidbind
{
    public interface IXDevFIdBindGetSvc
    {
        public XActionResult<IList<XDevFIdBind>> GetXDevFIdBindByDevGId(UserDevGIdReq req);
    }
}
