/*
 * Request keyed by a creator id and a device id; IsLegal returns false for a null request or when
 * either id fails IsLegalGuid.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req.devshare 
{
    public class CreatorDevGIdReq : GarsatorItem
    { 
        [JsonProperty("creatorGId")]
        public string CreatorGId { get; set; }

        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        public CreatorDevGIdReq()
        {
        }

        public CreatorDevGIdReq(string crgid, string dgid)
        {
            this.CreatorGId = crgid;
            this.DevGId = dgid;
        }

        public static bool IsLegal(CreatorDevGIdReq req)
        {
            if(req is null)
            {
                return false;
            }
            if(!IsLegalGuid(req.CreatorGId) || !IsLegalGuid(req.DevGId))
            {
                return false;
            }
            return true;
        }
    }
}
