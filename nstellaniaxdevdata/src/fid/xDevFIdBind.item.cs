/*
 * Links a user, a device and a byte list with a bind time and a terminal, and checks that all of
 * them are present.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.fid
{
    public class XDevFIdBind
    { 
        [JsonProperty("userGId")]
        public string UserGId { get; set; }

        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        [JsonProperty("fIdArr")]
        public IList<byte> FIdArr { get; set; }

        [JsonProperty("bindTms")]
        public long BindTms { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        public XDevFIdBind()
        {
        }

        public XDevFIdBind(string userGId, string devGId, IList<byte> fIdArr, long bindTms, string terminal)
        {
            this.UserGId  = userGId;
            this.DevGId   = devGId;
            this.FIdArr   = fIdArr;
            this.BindTms  = bindTms;
            this.Terminal = terminal;
        }

        public static bool IsLegal(XDevFIdBind dfBind)
        {
            if(dfBind == null)
            {
                return false;
            }
            if(!GarsatorItem.IsLegalGuid(dfBind.UserGId) || !GarsatorItem.IsLegalGuid(dfBind.DevGId))
            {
                return false;
            }
            // Null is treated as an empty list, so one test rejects both null and empty arrays.
            if((dfBind.FIdArr ?? new List<byte>()).Count == 0) 
            {
                return false;
            }
            // A zero bind time or an empty terminal fails; only emptiness is checked, not the byte
            // values or the terminal format.
            if(dfBind.BindTms == 0 || string.IsNullOrEmpty(dfBind.Terminal))
            {
                return false;
            }
            return true;
        }
    }   
}
