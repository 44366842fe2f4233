/*
 * Checks that a cached login counts as valid only while its expiry is far enough ahead, by setting
 * the same login with two different expiry times and asking the cache each time.
 */
using System;
using System.IO;
using garsator.app.elsalin.Data.Auth;
using garsator.app.elsalin.Service;
using ns.lib.common;
using ns.tellania.usermng.user;
using Xunit;

namespace elsalin.Tests.Jobs.Account
{
    public class AuthInfoCacheTests
    {
        // a login with an expiry (ms) is valid only while more than an hour is left
        [Fact]
        public void LoginValidNeedsMoreThanAnHourLeft()
        {
            string old = Environment.GetEnvironmentVariable("ELSALIN_PREFS");
            // The variable is process-wide, so the cache gets a fresh temp file of its own, and
            // the finally block puts the old value back.
            Environment.SetEnvironmentVariable("ELSALIN_PREFS", Path.Combine(Path.GetTempPath(), $"elsalin_auth_{Guid.NewGuid()}.json"));
            try
            {
                var cache = new AuthInfoCache(null, new LocalStoreService());
                long now = TimeHelper.GetNowTimeStampInMs();
                // With 30 minutes left the login is refused; moving the expiry to 2 hours ahead
                // and setting it again makes it valid.
                var info = new AuthInfo { JwtToken = "t", LoginedTms = now, User = new XUser(), ExpireTms = now + 30 * 60 * 1000 };
                cache.Set(info);
                Assert.False(cache.IsLoginValid());
                info.ExpireTms = now + 2 * 60 * 60 * 1000;
                cache.Set(info);
                Assert.True(cache.IsLoginValid());
            }
            finally
            {
                Environment.SetEnvironmentVariable("ELSALIN_PREFS", old);
            }
        }
    }
}
