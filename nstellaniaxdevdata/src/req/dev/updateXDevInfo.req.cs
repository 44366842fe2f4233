/*
 * Request to update a device's software version and customer code on behalf of a user, with a
 * check of the ids and the version.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req.dev
{
    public class UpdateXDevInfoReq : GarsatorItem
    { 
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        [JsonProperty("swVer")]
        public byte SwVer { get; set; }

        [JsonProperty("customerCode")]
        public string CustomerCode { get; set; }

        public UpdateXDevInfoReq()
        {
        }

        public UpdateXDevInfoReq(string ugid, string dgid, byte swVer, string customerCode)
        {
            this.UserGId = ugid;
            this.DevGId = dgid;
            this.SwVer = swVer;
            this.CustomerCode = customerCode;
        }

        public static bool IsLegal(UpdateXDevInfoReq req)
        {
            if (req is null)
            {
                return false;
            }
            // Both the user id and the device id must pass; CustomerCode is not checked and may be
            // null or empty.
            if (!IsLegalGuid(req.UserGId) || !IsLegalGuid(req.DevGId))
            {
                return false;
            }
            // Version 0 is rejected, so 1 through 255 are the accepted values.
            if (req.SwVer == 0)
            {
                return false;
            }
            return true;
        }
    }
}
