using Newtonsoft.Json;
using System;

namespace ns.tellania.cmn.req.proxy
{
    /// <summary>
    /// Request for proxy information; every field is optional and none is checked here.
    /// </summary>
    public class GetProxyInfoReq : GarsatorItem
    {
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// from
        /// </summary>
        [JsonProperty("from")]
        public string From { get; set; }

        /// <summary>
        /// version
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// extra
        /// </summary>
        [JsonProperty("extra")]
        public string Extra { get; set; }

        public GetProxyInfoReq()
        {

        }
    }
}
