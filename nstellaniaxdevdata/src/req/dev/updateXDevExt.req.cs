/*
 * Request to replace a device's Ext data; it is valid when the device id passes IsLegalGuid and
 * Ext passes XDevExt.IsLegal.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.req.dev
{
    public class UpdateXDevExtReq : GarsatorItem
    { 
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        [JsonProperty("ext")]
        public XDevExt Ext { get; set; }

        public UpdateXDevExtReq()
        {
        }

        public UpdateXDevExtReq(string devGId, XDevExt ext)
        {
            this.DevGId = devGId;
            this.Ext = ext;
        }

        public static bool IsLegal(UpdateXDevExtReq req)
        {
            if (req is null)
            {
                return false;
            }
            if (!IsLegalGuid(req.DevGId))
            {
                return false;
            }
            // XDevExt.IsLegal rejects a null Ext or a null token but not an empty token, so the
            // model-specific length is not checked here.
            if (!XDevExt.IsLegal(req.Ext))
            {
                return false;
            }
            return true;
        }
    }
}
