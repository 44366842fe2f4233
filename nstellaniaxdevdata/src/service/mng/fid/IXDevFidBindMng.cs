/*
 * Manager contract for FId bindings: adds one binding, lists a device's bindings through ref, and
 * checks a device binding by fid, reporting that check only through the returned Error.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.fid;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.mng.fid
{
    public interface IXDevFidBindMng
    {
        public Error AddXDevFIdBind(XDevFIdBind? dfBind);
        public Error GetXDevFIdBindByDevGId(UserDevGIdReq req, ref IList<XDevFIdBind>? dfBindList);
        public Error CheckBindXDevByFId(CheckBindXDevByFIdReq req);
    }
}
