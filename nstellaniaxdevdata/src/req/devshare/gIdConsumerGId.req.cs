/*
 * Request keyed by an id and a consumer id; IsLegal rejects null and passes only when both ids
 * pass IsLegalGuid.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req.devshare 
{
    public class GIdConsumerGIdReq : GarsatorItem
    { 
        [JsonProperty("gId")]
        public string GId { get; set; }

        [JsonProperty("consumerGId")]
        public string ConsumerGId { get; set; }

        public GIdConsumerGIdReq()
        {}

        public GIdConsumerGIdReq(string gid, string csmgid)
        {
            this.GId = gid;
            this.ConsumerGId = csmgid;
        }

        public static bool IsLegal(GIdConsumerGIdReq req)
        {
            if(req is null) 
            {
                return false;
            }
            // The consumer id is required here, unlike in DevShare, where an empty one is allowed.
            if (IsLegalGuid(req.GId) == false || IsLegalGuid(req.ConsumerGId) == false)
            {
                return false;
            }
            return true;
        }
    }   
}
