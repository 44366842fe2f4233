/*
 * Holds data shared across the app. It maps an available-release record to JSON fields and offers
 * a static numeric comparison of dotted version strings. It also defines fixed cache key strings
 * and service addresses that are all derived from one base address read from the environment. The
 * version comparison uses only its two arguments and no instance state. Every DataConfig address
 * is rebuilt on each read, so a changed environment variable takes effect on the next access.
 */
using Newtonsoft.Json;
using System;
using garsator.app.elsalin.Lang;

namespace garsator.app.elsalin.Data
{
    public class AppNewVersionInfo
    {
        [JsonProperty("version")]
        public string Version { get; set; }
        [JsonProperty("forceUpdate")]
        public byte ForceUpdate { get; set; }
        [JsonProperty("feature")]
        public string Feature { get; set; }
        [JsonProperty("upgradeMethodDesc")]
        public string UpgradeMethodDesc { get; set; }
        [JsonProperty("browserUpgradePath")]
        public string BrowserUpgradePath { get; set; }


        /// <summary>
        /// Newtonsoft.Json can create an instance through this constructor and then fill the
        /// properties by their JsonProperty names.
        /// </summary>
        public AppNewVersionInfo() { }
        public AppNewVersionInfo(string ver, byte force,string featrue,string upgradeMethodDesc,string browserUpgradePath)
        {
            Version                 = ver;
            ForceUpdate             = force;
            Feature                 = featrue;
            UpgradeMethodDesc       = upgradeMethodDesc;
            BrowserUpgradePath      = browserUpgradePath;
        }

        /// <summary>
        /// Returns 1, -1 or 0 as ver1 is newer than, older than or equal to ver2; null and empty
        /// count alike and sort before any non-empty version.
        /// </summary>
        public static int CompareVersion(string ver1, string ver2)
        {
            if (string.IsNullOrEmpty(ver1) && string.IsNullOrEmpty(ver2))
                return 0;
            else if (!string.IsNullOrEmpty(ver1) && string.IsNullOrEmpty(ver2))
                return 1;
            else if (string.IsNullOrEmpty(ver1) && !string.IsNullOrEmpty(ver2))
                return -1;

            // Segments compare as numbers, so "1.10" beats "1.9". A segment in the shared range
            // that is empty or not an unsigned integer, as in "1..2" or "1.0b", makes
            // Convert.ToUInt32 throw.
            var verItemV1      =    ver1.Split(".");
            var verItemV2      =    ver2.Split(".");
            // Only the first len segments are compared in the loop; the extra segments of the
            // longer string are settled after it.
            var len       =    verItemV1.Length<verItemV2.Length?verItemV1.Length:verItemV2.Length;
            UInt32 verV1=0,verV2 = 0;
            for (var i = 0; i < len; i++)
            {
                verV1       =   Convert.ToUInt32(verItemV1[i]);
                verV2       =   Convert.ToUInt32(verItemV2[i]);
                if (verV1 > verV2)
                    return 1;
                else if (verV1 < verV2)
                    return -1;
            }
            // With an equal shared prefix the string with more segments wins, so "1.2" against
            // "1.2.0" gives -1.
            if(verItemV1.Length!=verItemV2.Length)
            {
                if (verItemV1.Length < verItemV2.Length)
                    return -1;
                else
                    return 1;
            }
            return 0;
        }
    }

    public class CacheKeyDef
    {
        public const string XDevCacheKey                = "deviceCache";
        public const string XDevUserAssCacheKey         = "userDeviceAssCache";
        public const string XDevShareCacheKey           = "deviceShareCache";
        public const string AvatorKeyPrefix             = "avator_";
        public const string SystemConfigCacheKey        = "systemConfig";
        public const string AuthInfoCacheKey            = "authInfo";
        public const string DevSensLockCacheKeyPrefix   = "devSensLock";
        public const string DevFIdCacheKey              = "devFId";

        public CacheKeyDef() { }
    }
    /// <summary>
    /// Service endpoints under the base set by ELSALIN_SVC (e.g. http://127.0.0.1:5080). NetHostSite
    /// appends its own subpaths to the two API base addresses.
    /// </summary>
    public class DataConfig
    {
        public static string SvcBaseAddr            => (Environment.GetEnvironmentVariable("ELSALIN_SVC") ?? "http://127.0.0.1:5080").TrimEnd('/');
        public static string UserApiSvcBaseAddr     => SvcBaseAddr + "/api/userapi";
        public static string XDevApiSvcBaseAddr     => SvcBaseAddr + "/api/xdevapi";
        public static string AppPageUrl             => SvcBaseAddr + "/app/com.example.garsator.app.elsalin/app.html";
        public static string AndroidAppVerisonInfoUrl => SvcBaseAddr + "/app/com.example.garsator.app.elsalin/android/version.json";
        public static string IOSAppVersionInfoUrl   => SvcBaseAddr + "/app/com.example.garsator.app.elsalin/ios/version.json";


        public DataConfig() { }

    }
}
