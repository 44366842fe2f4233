/*
 * Declares how tokens are generated from a session, source and key, how they are verified into a
 * TokenInfo, and the expiry length in seconds.
 */
using ns.tellania.cmn;
using ns.tellania.cmn.error;

namespace ns.tellania.xplatformauth.service {/*Business/Service*/
    
    public interface ITokenUtil {
        string GenerateToken(string session, string from, string secureKey);
        Error VerifyToken(string enToken, ref TokenInfo token);
        int GetExpireSec();
    }
}
