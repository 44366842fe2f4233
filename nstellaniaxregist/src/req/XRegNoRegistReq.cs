/*
 * Carries a number-registration request read from JSON. IeLegal applies the same checks in the
 * same order as XRegChangePwdByNoReq.IsLegal: null, SeqGId, number, non-empty code and password,
 * then From.
 */
using ns.tellania.usermng;
using ns.lib.validation.no;

using Newtonsoft.Json;

namespace ns.tellania.xregist.req
{
    /// <summary>
    /// Unlike the change-password request, this class does not derive from GarsatorItem and uses
    /// only its static GUID check.
    /// </summary>
    public class XRegNoRegistReq
    {
        [JsonProperty("seqGId")]
        public string? SeqGId { get; set; }
        [JsonProperty("code")]
        public string? Code { get; set; }
        [JsonProperty("no")]
        public string? No { get; set; }
        [JsonProperty("pwd")]
        public string? Pwd { get; set; }
        [JsonProperty("from")]
        public string? From { get; set; }
        /// <summary>
        /// Tms is carried but never validated by IeLegal.
        /// </summary>
        [JsonProperty("tms")]
        public long Tms { get; set; }
        
        public static bool IeLegal(XRegNoRegistReq? req){
            if (req == null)
                return false;
            
            if(!cmn.GarsatorItem.IsLegalGuid(req.SeqGId))
                return false;
            
            if(!PhoneNoValidation.IsLegalInCrSpaceNo(req.No))
                return false;
		
            if(string.IsNullOrEmpty(req.Code)
                || string.IsNullOrEmpty(req.Pwd))
                return false;

            if(!UserFromVerify.IsLegal(req.From))
                return false;

            return true;
		
        }//end of method
    }//end of class
}//end of namespace
