/*
 * Login response that pairs a token string with an XUser; unlike the other request and response
 * types, it has no JsonProperty attributes.
 */
using ns.tellania.cmn;
using ns.tellania.cmn.error;
using ns.tellania.usermng.user;

namespace ns.tellania.xplatformauth.res {/*Business/Res */

    public class LoginRes:GarsatorItem {
        public LoginRes() { }

        public LoginRes(string token, XUser user) {
            this.Token = token;
            this.User = user;
        }

        public string Token { get; set; }

        public XUser User { get; set; }
    }
}
