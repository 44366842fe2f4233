/*
 * Manager contract for device FIds: adds or updates one from a request, and fetches a device's FId
 * by user and device GId, both through ref.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.req.fid;
using ns.tellania.xdevdata.res;

namespace ns.tellania.xdevdata.service.mng.fid
{
    public interface IXDevFIdMng
    {
        public Error AddOrUpdateXDevFId(AddXDevFIdReq req,  ref XDevFId? dFId);
        public Error GetXDevFIdByDevGId(UserDevGIdReq udReq, ref XDevFId? dFId);
    }
}
