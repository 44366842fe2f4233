/*
 * Fields needed to create a verify-code SMS record through IVerifyCodeSmsRec.Add: all the
 * VerifyCodeSmsInfo fields except UseTimes and LastModify.
 */
using Newtonsoft.Json;
using ns.tellania.cmn;

namespace ns.tellania.thirdsms.verifycode.data
{
    public class AddVerifyCodeSmsRecData
    {
        [JsonProperty("seqGId")]
        public string SeqGId { get; set; }

        [JsonProperty("operation")]
        public string Operation { get; set; }

        [JsonProperty("no")]
        public string No { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("platformCode")]
        public string PlatformCode { get; set; }

        [JsonProperty("platformDetail")]
        public string PlatformDetail { get; set; }

        /// <summary>
        /// A byte, matching the underlying type of VerifyCodeSmsState and of
        /// VerifyCodeSmsInfo.State.
        /// </summary>
        [JsonProperty("state")]
        public byte State { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("addTime")]
        public long AddTime { get; set; }
    }
}
