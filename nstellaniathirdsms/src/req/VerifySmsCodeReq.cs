/*
 * Request carrying a code to check against the verify-code SMS identified by SeqGId, with a static
 * legality check on its fields.
 */
using Newtonsoft.Json;
using ns.tellania.cmn;
using ns.lib.validation.no;

namespace ns.tellania.thirdsms.req
{
    public class VerifySmsCodeReq : GarsatorItem
    {
        [JsonProperty("seqGId")]
        public string SeqGId { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("operation")]
        public string Operation { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        /// <summary>
        /// Empty constructor used by JSON deserialization.
        /// </summary>
        public VerifySmsCodeReq()
        {
        }

        public VerifySmsCodeReq(string seqGId, string code, string operation, string from)
        {
            SeqGId = seqGId;
            Code = code;
            Operation = operation;
            From = from;
        }

        /// <summary>
        /// Checks null, then SeqGId, then Code, and returns false at the first failure; Operation
        /// and From are never checked.
        /// </summary>
        public static bool IsLegal(VerifySmsCodeReq req)
        {
            if (req == null)
            {
                return false;
            }

            // IsLegalGuid is inherited from GarsatorItem.
            if (!IsLegalGuid(req.SeqGId))
            {
                return false;
            }

            // Rejects null and empty, but a code made only of spaces passes.
            if (string.IsNullOrEmpty(req.Code))
            {
                return false;
            }

            return true;
        }
    }
}
