/*
 * Request to set a device's limit list; it is valid when the id passes and every supplied limit
 * names a known limit.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.xdevdata.req.dev
{
    public class UpdateXDevLimitReq : GarsatorItem
    { 
        [JsonProperty("gId")]
        public string GId { get; set; }

        [JsonProperty("Limits")]
        public List<XDevLimitItem> Limits { get; set; }

        public UpdateXDevLimitReq()
        {
        }

        public UpdateXDevLimitReq(string gid, List<XDevLimitItem> limits)
        {
            this.GId = gid;
            this.Limits = limits;
        }

        public static bool IsLegal(UpdateXDevLimitReq req)
        {
            if (req is null)
            {
                return false;
            }
            if (!IsLegalGuid(req.GId))
            {
                return false;
            }
            // A null list is accepted; a non-null list fails on its first null or unknown entry.
            // The first name check may trigger loading the verify table from its file.
            if (req.Limits != null)
            {
                var illegalList = req.Limits.Where(lmt => !XDevLimitItem.IsLegal(lmt)).Take(1);
                if (illegalList.Any())
                {
                    return false;
                }
            }
            return true;
        }
    }
}
