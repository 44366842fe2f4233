/*
 * Storage contract for device shares. Lookups take an expireTms cut-off, list lookups also take a
 * limit, and all of them write their result into a ref argument; the count methods write into a
 * ref int. Consume records a consumer GId and time on one share, and BatchDelete removes several
 * shares by GId in one call. Every method returns an Error.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.dev;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.data
{
    public interface IDevShareRec
    {
        public Error Get(string gid, long expireTms, ref DevShare? devShare);
        public Error GetByDevGId(string devGId, long exipreTms,int limit, ref List<DevShare>? devShareList);
        
        public Error GetByCreatorDevGId(string creatorGId, string devGId, long expireTms, int limit, ref List<DevShare>? devShareList);
        
        public Error GetByConsumerDevGId(string consumerGId, string devGId, long expireTms, int limit, ref List<DevShare>? devShareList);

        //更广更大消费者查询接口
        public Error GetByConsumerGId(string consumerGId, long expireTms, int limit, ref List<DevShare>? devShareList);

        public Error GetCountByDevGId(string devGId, long expireTms, ref int total);
        public Error GetCountByConsumerGId(string consumerGid, long expireTms, ref int total);

        public Error Add(DevShare? devShare);

        public Error Consume(string gid, string consumerGId, long tms);

        public Error Delete(string gid);
        public Error BatchDelete( List<string>gids);
    }
}
