/*
 * Login state that AuthInfoCache stores as JSON: saved credentials, the JWT token, login and
 * expiry timestamps, and the user.
 */
using ns.tellania.usermng.user;

namespace garsator.app.elsalin.Data.Auth
{
    public class AuthInfo
    {
        public AuthInfo()
        {

        }
        public LocalUserPwdSet LocalUPS { get; set; }
        public string JwtToken { get; set; }
        public long LoginedTms { get; set; }
        public long ExpireTms { get; set; }
        public XUser User { get; set; }
    }
}
