/*
 * Request keyed by a consumer id and a device id, valid only when both pass IsLegalGuid.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req.devshare 
{
    public class ConsumerDevGIdReq : GarsatorItem
    { 
        [JsonProperty("consumerGId")]
        public string ConsumerGId { get; set; }

        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        public ConsumerDevGIdReq()
        {
        }

        public ConsumerDevGIdReq(string csmgid, string dgid)
        {
            this.ConsumerGId = csmgid;
            this.DevGId = dgid;
        }

        public static bool IsLegal(ConsumerDevGIdReq req)
        {
            if (req is null)
            {
                return false;
            }
            // Either id failing rejects the request; there is no other field to check.
            if (!IsLegalGuid(req.ConsumerGId) || !IsLegalGuid(req.DevGId))
            {
                return false;
            }
            return true;
        }
    }
    
}
