/*
 * Full verify-code SMS record, read and written through IVerifyCodeSmsRec.Get and Update. It holds
 * the target number, the code, the sending platform's details, a use count and the state.
 */
using Newtonsoft.Json;
using ns.tellania.cmn;

namespace ns.tellania.thirdsms.verifycode
{
    public class VerifyCodeSmsInfo
    {
        [JsonProperty("seqGId")]
        public string SeqGId { get; set; }

        [JsonProperty("no")]
        public string No { get; set; }

        [JsonProperty("operation")]
        public string Operation { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("platformCode")]
        public string PlatformCode { get; set; }

        [JsonProperty("platformDetail")]
        public string PlatformDetail { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("useTimes")]
        public int UseTimes { get; set; }

        /// <summary>
        /// A byte, the same underlying type as VerifyCodeSmsState.
        /// </summary>
        [JsonProperty("state")]
        public byte State { get; set; }

        [JsonProperty("addTime")]
        public long AddTime { get; set; }

        /// <summary>
        /// Unlike AddVerifyCodeSmsRecData, this record also carries LastModify and UseTimes.
        /// </summary>
        [JsonProperty("lastModify")]
        public long LastModify { get; set; }
    }
}
