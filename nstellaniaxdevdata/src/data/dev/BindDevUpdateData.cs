/*
 * Carries the device fields that a bind overwrites and validates them before the write. IsLegal
 * needs a valid OGId GUID, an Ext that XDevExt.IsLegal accepts and a Model known to
 * XDevAppModelDef. Name, SwVer, CustomerCode and LastModify are not checked, so callers may pass
 * them empty or zero.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using ns.garsator.global.def;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.data.dev
{
    public class BindDevUpdateData
    {
        [JsonProperty("oGId")]
        public string? OGId { get; set; }
        
        [JsonProperty("name")]
        public string? Name { get; set; }

        [JsonProperty("ext")]
        public XDevExt? Ext { get; set; }

        [JsonProperty("model")]
        public ushort Model { get; set; }

        [JsonProperty("swVer")]
        public byte SwVer { get; set; }

        [JsonProperty("customerCode")]
        public string? CustomerCode { get; set; }

        [JsonProperty("lastModify")]
        public long LastModify { get; set; }


        public static bool IsLegal(BindDevUpdateData info)
        {
            if (info == null)
            {
                return false;
            }

            if (false == GarsatorItem.IsLegalGuid(info.OGId))
            {
                return false;
            }

            // Ext is passed to XDevExt.IsLegal as it is, including when it is null.
            if (false == XDevExt.IsLegal( info.Ext))
            {
                return false;
            }

            if (false == XDevAppModelDef.IsDevAppModelExists(info.Model))
            {
                return false;
            }

            return true;
        }
    }
}
