/*
 * Response to a login-info request, carrying a time value named tms and a string named pk, each
 * serialized under those names.
 */
using Newtonsoft.Json;
using ns.tellania.cmn;
using ns.tellania.cmn.error;

namespace ns.tellania.xplatformauth.res {/*Business/Res */

    public class GetInfoRes : GarsatorItem {

        public GetInfoRes() { }

        /// <summary>
        /// Sets both fields at once for building a response.
        /// </summary>
        public GetInfoRes(long tms, string pk) {
            this.Tms = tms;
            this.PK = pk;
        }

        [JsonProperty("tms")]
        public long Tms { get; set; }

        [JsonProperty("pk")]
        public string PK { get; set; }
    }
}
