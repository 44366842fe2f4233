/*
 * Stores one DevCtrlSensLockCfg per device as JSON through the inherited KVCache_T get, set and
 * delete, with keys built by MakeKey.
 */
using ns.tellania.xdevdata.dev.control;
using ns.lib.common;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Dev.Cache
{
    public class DevSensLockCache : KVCache_T<DevCtrlSensLockCfg>
    {
        protected string KeyPrefix;

        public DevSensLockCache(string keyPrefix,IMyLog logger, IStorageService storeSvc)
        {
            this.Logger = logger;
            this.StoreSvc = storeSvc;
            this.KeyPrefix = keyPrefix;
        }

        public string MakeKey(string devGId)
        {
            // With prefix "p" and device id "d1" the key is "p-d1"; a null id gives "p-".
            return this.KeyPrefix + "-" + devGId;
        }
    }
}
