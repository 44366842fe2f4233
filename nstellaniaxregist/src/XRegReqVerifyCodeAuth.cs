/*
 * Holds a verify-code auth request's four JSON fields and checks them in IsLegal. It rejects null
 * or any empty field first. The operation must then be in XRegistVerifyCodeOperation's list, No
 * must pass PhoneNoValidation.IsLegalInCrSpaceNo, and From must pass UserFromVerify.IsLegal.
 */
using ns.tellania.usermng;
using ns.lib.validation.no;

using Newtonsoft.Json;

namespace ns.tellania.xregist
{
    public class XRegReqVerifyCodeAuth
    {
        [JsonProperty("ver")]
        public string Ver { get; set; }
        [JsonProperty("no")]
        public string No { get; set; }
        [JsonProperty("operation")]
        public string Operation { get; set; }
        [JsonProperty("from")]
        public string From { get; set; }
        
        public static bool IsLegal(XRegReqVerifyCodeAuth? authInfo)
        {
            if (authInfo == null)
                return false;

            if (string.IsNullOrEmpty(authInfo.Operation)
                || string.IsNullOrEmpty(authInfo.Ver)
                || string.IsNullOrEmpty(authInfo.No)
                || string.IsNullOrEmpty(authInfo.From))
                return false;

            // The emptiness test above runs first, so the three validators below only ever receive
            // non-empty strings, and each returns at the first failure.
            if (!XRegistVerifyCodeOperation.IsLegal(authInfo.Operation))
                return false;

            if (!PhoneNoValidation.IsLegalInCrSpaceNo(authInfo.No))
                return false;

            if (!UserFromVerify.IsLegal(authInfo.From))
                return false;

            return true;
        }//end of method
    }//end of class
}//end of namespace
