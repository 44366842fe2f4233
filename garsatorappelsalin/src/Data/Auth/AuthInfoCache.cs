/*
 * Keeps one AuthInfo as JSON under the fixed key "authInfo" in an IStorageService, and raises
 * AuthInfoChanged on each write. No copy is held in memory: Get reads and deserializes on every
 * call, so each other method works on a fresh object and writes it back through Set. ClearAll and
 * ClearLoginInfo keep the stored record but blank its fields; only ClearLoginInfo keeps LocalUPS.
 * IsLoginValid judges the stored record against the current time.
 */
using Newtonsoft.Json;
using ns.lib.common;
using System;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Auth
{
    public class AuthInfoCache
    {
        public event EventHandler<AuthInfo> AuthInfoChanged;

        public AuthInfoCache(IMyLog logger, IStorageService storeSvc)
        {
            CacheKey = "authInfo";
            Logger = logger;
            StoreSvc = storeSvc;
        }
        public AuthInfo Get()
        {
            // A missing key yields the "" default, which Get turns into null.
            string json = StoreSvc.GetValue(CacheKey, "");
            if (!String.IsNullOrEmpty(json))
            {
                return JsonConvert.DeserializeObject<AuthInfo>(json);
            }

            return null;
        }
        public void Set(AuthInfo authInfo)
        {
            // A null authInfo is stored as "", so a later Get returns null; the event still fires,
            // with null.
            string json = authInfo == null ? "" : JsonConvert.SerializeObject(authInfo);
            StoreSvc.SetValue(CacheKey, json);
            RaiseAuthInfoChangedEvent(authInfo);
        }
        public void ClearAll()
        {
            AuthInfo authInfo = Get();
            // If nothing is stored, no write happens and no event is raised.
            if (authInfo != null)
            {
                authInfo.LocalUPS = null;
                authInfo.JwtToken = null;
                authInfo.LoginedTms = 0;
                authInfo.ExpireTms = 0;
                authInfo.User = null;
                Set(authInfo);
            }
        }
        public void ClearLoginInfo()
        {
            // Same as ClearAll, but LocalUPS is kept, so saved credentials survive a logout.
            AuthInfo authInfo = Get();
            if (authInfo != null)
            {
                authInfo.JwtToken = null;
                authInfo.LoginedTms = 0;
                authInfo.ExpireTms = 0;
                authInfo.User = null;
                Set(authInfo);
            }
        }
        public bool IsLoginValid()
        {
            AuthInfo authInfo = Get();
            if (authInfo == null)
                return false;
            // A valid login needs a user, a non-empty token and a nonzero login time.
            if (authInfo.User == null || String.IsNullOrEmpty(authInfo.JwtToken) || authInfo.LoginedTms == 0)
                return false;
            // ExpireTms of 0 counts as never expiring; otherwise at least one hour (3,600,000 ms)
            // must remain, so an expiry 30 minutes away already returns false.
            return (authInfo.ExpireTms == 0 || TimeHelper.GetNowTimeStampInMs() + 60 * 60 * 1000 < authInfo.ExpireTms);
        }
        protected void RaiseAuthInfoChangedEvent(AuthInfo authInfo)
        {
            // The null check skips the call when there are no subscribers.
            if (AuthInfoChanged != null)
                AuthInfoChanged(this, authInfo);
        }
        protected string CacheKey;
        protected IMyLog Logger;
        protected IStorageService StoreSvc;
    }
}
