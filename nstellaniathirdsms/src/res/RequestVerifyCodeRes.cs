/*
 * Response to a verify-code request: the SeqGId that names the sent SMS and a timeout in
 * milliseconds.
 */
using Newtonsoft.Json;

namespace ns.tellania.thirdsms.res
{
    public class RequestVerifyCodeRes
    {
        [JsonProperty("seqGId")]
        public string SeqGId { get; set; }

        /// <summary>
        /// Because this is an int, it can hold at most 2147483647 ms, about 24.8 days.
        /// </summary>
        [JsonProperty("timeoutMs")]
        public int TimeoutMs { get; set; }

        public RequestVerifyCodeRes()
        {
        }

        public RequestVerifyCodeRes(string seqGId, int tmoMs)
        {
            SeqGId = seqGId;
            TimeoutMs = tmoMs;
        }
    }
}
