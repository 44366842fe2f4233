/*
 * Storage contract for XDevFId records: AddOrUpdate writes one, and lookups return one record per
 * device GId or a list per fid.
 */
using ns.tellania.cmn.error;
using System.Collections.Generic;
using ns.tellania.xdevdata.fid;

namespace ns.tellania.xdevdata.service.data.fid
{
    public interface IXDevFIdRec
    {
        public Error AddOrUpdate( XDevFId? dFId);

        public Error GetByDevGId(string devGId, ref XDevFId? dFId);

        public Error GetByFId(string fid, ref IList<XDevFId>? dFIdList);
    }
}
