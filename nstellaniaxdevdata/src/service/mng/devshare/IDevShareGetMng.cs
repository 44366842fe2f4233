/*
 * Manager contract that lists all shares of a device named by a user and device GId request.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.mng.devshare
{
    public interface IDevShareGetMng
    {
        public Error GetDevAllShare(UserDevGIdReq req, ref List<DevShare>? devShareList);
    }
}
