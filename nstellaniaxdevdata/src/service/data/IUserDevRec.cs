/*
 * Storage contract for user-device links, where each link is identified by its user GId and device
 * GId pair; lists are capped by limit and counts come back through ref.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.ass;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.data
{
    public interface IUserDevRec
    {
        public Error Add( UserDevice? userDev);

        public Error Get(string userGId, string devGId, ref UserDevice? userDev);

        //根据用户GId获取用户设备关联列表
        public Error GetByUserGId(string userGId, int limit, ref List<UserDevice>? userDevList );

        public Error GetCountByUserGId(string userGId, ref int count);

        public Error Delete(string userGId, string devGId);
    }
}
