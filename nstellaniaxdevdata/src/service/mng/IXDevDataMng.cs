/*
 * Manager contract for requesting GIds into a ref list and for removing a user's link to a device.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.req;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.mng
{
    public interface IXDevDataMng
    {
        public Error RequestGIds(RequestGIdsReq req, ref List<string>? gids);

        public Error UserDelRelationShipWithDev(UserDevGIdReq req);
    }
}
