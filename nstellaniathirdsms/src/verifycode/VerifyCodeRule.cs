/*
 * Verify-code rule read from a JSON file: the code length, the expiry in milliseconds and a
 * maximum use count.
 */
using Newtonsoft.Json;
using ns.tellania.cmn;
using System.IO;

namespace ns.tellania.thirdsms.verifycode
{
    public class VerifyCodeRule
    {
        /// <summary>
        /// Because this is a byte, the length is capped at 255.
        /// </summary>
        [JsonProperty("codeLength")]
        public byte CodeLength { get; set; }

        [JsonProperty("expireMs")]
        public int ExpireMs { get; set; }

        [JsonProperty("maxUsedTimes")]
        public int MaxUsedTimes { get; set; }

        public static VerifyCodeRule ReadFromJsonFile(string file)
        {
            // Disposing the reader closes the file once deserialization returns.
            using (StreamReader reader = new StreamReader(file))
            {
                JsonTextReader jsonReader = new JsonTextReader(reader);
                return new JsonSerializer().Deserialize<VerifyCodeRule>(jsonReader);
            }
        }
    }
}
