/*
 * Carries a login request's source and auth string. IsLegal rejects a null request, empty fields,
 * and any source that UserFromVerify does not accept.
 */
using Newtonsoft.Json;
using ns.tellania.usermng;
using ns.tellania.cmn;
using ns.tellania.cmn.error;

namespace ns.tellania.xplatformauth.req {/*Business/Req */

    public class LoginReq: GarsatorItem {
        public LoginReq() { }

        public LoginReq(string from, string auth) {
            this.From = from;
            this.Auth = auth;
        }

        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("auth")]
        public string Auth { get; set; }

        /// <summary>
        /// Static, so it can take a null request; it returns false at the first check that fails.
        /// </summary>
        public static bool IsLegal(LoginReq req) {
            if (req == null)
                return false;

            if (string.IsNullOrEmpty(req.From) ||
                    string.IsNullOrEmpty(req.Auth))
                return false;

            // Runs last, so UserFromVerify only ever receives a non-empty From.
            if (UserFromVerify.IsLegal(req.From) == false)
                return false;

            return true;
        }
    }

}
