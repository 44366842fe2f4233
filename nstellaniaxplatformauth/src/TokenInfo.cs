/*
 * Holds the fields read from a token, which Newtonsoft.Json maps to the short JSON names sid,
 * from, iss, aud, nbf and exp; nbf and exp are kept as long numbers.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace ns.tellania.xplatformauth {/*Business*/

    public class TokenInfo {

        [JsonProperty("sid")]
        public string Sid { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("iss")]
        public string Iss { get; set; }

        [JsonProperty("aud")]
        public string Aud { get; set; }

        [JsonProperty("nbf")]
        public long Nbf { get; set; }

        [JsonProperty("exp")]
        public long Exp { get; set; }
    }
}
