/*
 * Request for a verify-code SMS to the number No, carrying Operation, From and Tms, plus a static
 * legality check.
 */
using Newtonsoft.Json;
using ns.tellania.cmn;
using ns.lib.validation.no;

namespace ns.tellania.thirdsms.req
{
    public class RequestVerifyCodeReq : GarsatorItem
    {
        [JsonProperty("no")]
        public string No { get; set; }

        [JsonProperty("operation")]
        public string Operation { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("tms")]
        public long Tms { get; set; }

        /// <summary>
        /// The parameterless constructor lets the JSON deserializer build the object.
        /// </summary>
        public RequestVerifyCodeReq()
        {
        }

        public RequestVerifyCodeReq(string no, string operation, string from, long tms)
        {
            No = no;
            Operation = operation;
            From = from;
            Tms = tms;
        }

        /// <summary>
        /// Only null and the number are checked; Operation, From and Tms pass with any value,
        /// including null or empty.
        /// </summary>
        public static bool IsLegal(RequestVerifyCodeReq req)
        {
            if (req == null)
            {
                return false;
            }

            if (!PhoneNoValidation.IsLegalInCrSpaceNo(req.No))
            {
                return false;
            }

            return true;
        }
    }
}
