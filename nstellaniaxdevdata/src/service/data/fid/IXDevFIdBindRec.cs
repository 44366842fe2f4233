/*
 * Storage contract for XDevFIdBind records: adds one and lists them by device GId or by fid,
 * filling a ref IList.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.fid;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.data.fid
{
    public interface IXDevFIdBindRec
    {
        public Error Add( XDevFIdBind? dfBind);

        public Error GetByDevGId(string devGId, ref IList<XDevFIdBind>? dfBindList);

        public Error GetByFId(string fid, ref IList<XDevFIdBind>? dfBindList);
    }
}
