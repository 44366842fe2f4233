/*
 * Stores one SystemConfig as JSON under a caller-given key in IStorageService; every read
 * deserializes again and falls back to defaults.
 */
using Newtonsoft.Json;
using ns.lib.common;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Config
{
    public class SystemConfigCache
    {
        public SystemConfigCache(string cacheKey, IMyLog logger, IStorageService storeSvc)
        {
            CacheKey = cacheKey;
            Logger = logger;
            StoreSvc = storeSvc;
        }
        public SystemConfig Get()
        {
            // Json.NET returns null for an empty string, so a first read gives a default
            // SystemConfig rather than null.
            return JsonConvert.DeserializeObject<SystemConfig>(StoreSvc.GetValue(CacheKey, "")) ?? new SystemConfig();
        }
        public void Set(SystemConfig cfg)
        {
            // Null is swapped for defaults, so the key always holds a full JSON object.
            cfg = cfg ?? new SystemConfig();
            string json = JsonConvert.SerializeObject(cfg);
            StoreSvc.SetValue(CacheKey, json);

        }
        public void SetConcernDevGId(string gid)
        {
            // Reads the stored config, changes one field and writes it back, so the other fields
            // are kept.
            gid = gid ?? "";
            SystemConfig cfg = Get();
            cfg.ConcernDevGId = gid;
            string json = JsonConvert.SerializeObject(cfg);
            StoreSvc.SetValue(CacheKey, json);
        }

        protected string CacheKey;
        protected IMyLog Logger;
        protected IStorageService StoreSvc;
    }
}
