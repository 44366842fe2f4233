/*
 * Declares session cache storage with add, read, expiry refresh and delete calls, each returning
 * an Error.
 */
using ns.tellania.cmn;
using ns.tellania.cmn.error;
using ns.tellania.xplatformauth;

namespace ns.tellania.xplatformauth.cache {/*Data/Cache*/

    public interface IXPlatformAuthCache {/*IData*/
        Error AddSession(SessionCacheUnit unit, int expire);
        /// <summary>
        /// Fills the caller's unit through ref; success or failure is reported by the returned
        /// Error.
        /// </summary>
        Error GetSession(string se, ref SessionCacheUnit unit);
        Error SetExpire(string se, int expire);
        Error DeleteSession(string se);
    }
}
