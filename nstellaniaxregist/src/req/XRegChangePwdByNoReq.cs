/*
 * Carries a change-password-by-number request read from JSON. IsLegal rejects null, then checks
 * SeqGId, the number, the presence of code and password, and From, in that order, returning false
 * at the first failing check.
 */
using ns.tellania.usermng;
using ns.lib.validation.no;

using Newtonsoft.Json;

namespace ns.tellania.xregist.req
{
    public class XRegChangePwdByNoReq : cmn.GarsatorItem
    {
        [JsonProperty("seqGId")]
        public string? SeqGId { get; set; }
        [JsonProperty("no")]
        public string? No { get; set; }
        [JsonProperty("code")]
        public string? Code { get; set; }
        [JsonProperty("pwd")]
        public string? Pwd { get; set; }
        [JsonProperty("from")]
        public string? From { get; set; }
        /// <summary>
        /// IsLegal never reads Tms, so any timestamp, including zero, passes validation.
        /// </summary>
        [JsonProperty("tms")]
        public long Tms { get; set; }
        
        public static bool IsLegal(XRegChangePwdByNoReq? req){
            if(req == null)
                return false;
            
            // SeqGId must pass the shared GUID check on GarsatorItem.
            if(!cmn.GarsatorItem.IsLegalGuid(req.SeqGId))
                return false;
            
            if(!PhoneNoValidation.IsLegalInCrSpaceNo(req.No))
                return false;
		
            // Only emptiness is tested here; the code and password contents are neither compared
            // nor length-checked.
            if(string.IsNullOrEmpty(req.Code)
                || string.IsNullOrEmpty(req.Pwd))
                return false;

            if(!UserFromVerify.IsLegal(req.From))
                return false;


            return true;
        }//end of method
    }//end of class
}//end of namespace
