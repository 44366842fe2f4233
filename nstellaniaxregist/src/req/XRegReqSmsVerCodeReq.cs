/*
 * An SMS verify-code request that adds a sequence number, an auth string and a timestamp to
 * GarsatorItem, with no validation of its own.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;

namespace ns.tellania.xregist.req
{
    public class XRegReqSmsVerCodeReq : GarsatorItem
    {
        [JsonProperty("seq")]
        public int Seq { get; set; }
        [JsonProperty("auth")]
        public string? Auth { get; set; }
        [JsonProperty("tms")]
        public long Tms { get; set; }
        
        public XRegReqSmsVerCodeReq()
            :base()
        {
        }
        /// <summary>
        /// Both constructors call the base parameterless constructor; this one also sets all three
        /// fields.
        /// </summary>
        public XRegReqSmsVerCodeReq(int seq, string auth, long tms)
            :base(){
            Seq = seq;
            Auth = auth;
            Tms = tms;
        }
    }//end of class
}//end of namespace
