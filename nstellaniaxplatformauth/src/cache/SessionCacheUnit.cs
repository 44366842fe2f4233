/*
 * Holds one cached session, serialized with short JSON names, which links a session id to a user
 * id, a source, a login way and a time value.
 */
using Newtonsoft.Json;

namespace ns.tellania.xplatformauth.cache {
    public class SessionCacheUnit {

        [JsonProperty("sid")]
        public string Sid { get; set; }

        [JsonProperty("tms")]
        public long Tms { get; set; }

        [JsonProperty("ugid")]
        public string UserGId { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        /// <summary>
        /// Its type is byte, the same underlying type as LoginWayDef.
        /// </summary>
        [JsonProperty("way")]
        public byte LoginWay { get; set; }

        [JsonProperty("field")]
        public string Field { get; set; }
    }
}
