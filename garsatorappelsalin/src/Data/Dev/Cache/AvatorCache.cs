/*
 * Stores device avatar images as Base64 text in the storage service, one value per device, under
 * the prefix followed by the device id. Writes, reads and deletes each build the key with
 * ComposeAvatorCacheKey and run inside a per-instance lock. Calls on one instance therefore never
 * overlap, but separate instances do not exclude each other. Failures come back as an Error whose
 * No is -998 for missing input or -999 when the store or conversion throws; reads only log them.
 */
using ns.tellania.cmn.error;
using ns.lib.common;
using System;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Dev.Cache
{
    public class AvatorCache
    {
        private readonly object _objLock = new object();
        protected IStorageService StoreSvc;
        protected string CacheKeyPrefix;
        protected IMyLog Logger;

        public AvatorCache(string cacheKeyPrefix,IMyLog logger, IStorageService storeSvc)
        {
            this.CacheKeyPrefix = cacheKeyPrefix;
            this.Logger = logger;
            this.StoreSvc = storeSvc;
        }

        public string ComposeAvatorCacheKey(string gid)
        {
            if (String.IsNullOrEmpty(gid))
                return null;
            return this.CacheKeyPrefix+ gid;
        }

        public string FetchGIdFromAvatorCacheKey(string key)
        {
            if (String.IsNullOrEmpty(key))
                return null;
            // Only the text after the first underscore is returned, so the key "av_d1" gives "d1".
            // This undoes ComposeAvatorCacheKey only when the prefix's sole underscore is its last
            // character, and a key ending in the underscore gives null.
            int i = key.IndexOf('_');
            if (-1 == i)
                return null;
            if (i + 1 == key.Length)
                return null;
            return key.Substring(i + 1);
        }

        public Error AddOrUpdateAvator(string devGId, byte[] imgDataArr)
        {
            Error error = new Error();

            if (String.IsNullOrEmpty(devGId))
            {
                this.Logger.Error("set device avator dev gid is null");
                error.No = -998;
                return error;
            }

            if(null==imgDataArr)
            {
                this.Logger.Error("set device " + devGId + " avator image data is null");
                error.No = -998;
                return error;
            }
            try
            {
                lock(this._objLock)
                {
                    string cacheKey = this.ComposeAvatorCacheKey(devGId);
                    // The bytes are kept as Base64 text, and GetDevAvator reverses this with
                    // Convert.FromBase64String.
                    string imgDataStr = Convert.ToBase64String(imgDataArr);
                    this.StoreSvc.SetValue(cacheKey, imgDataStr);
                    this.Logger.Debug("set dev " + devGId + " avator img success, key:" + cacheKey);
                }
            }
            catch(Exception ex)
            {
                error.No = -999;
                this.Logger.Error("set dev "+devGId+" avator img ex");
                this.Logger.Error(ex);
            }
            return error;
        }

        public void GetDevAvator(string devGId, ref byte[] imgDataArr)
        {
            devGId = devGId ?? "";
            // The output is cleared first and assigned only after a successful decode, so any
            // exception leaves it null.
            imgDataArr = null;

            try
            {
                lock(this._objLock)
                {
                    string cacheKey = this.ComposeAvatorCacheKey(devGId);
                    // If the store answers with the "" default, FromBase64String returns an empty
                    // array, so a device with no avatar yields a zero-length array rather than
                    // null.
                    string imgDataStr = this.StoreSvc.GetValue(cacheKey, "");
                    imgDataArr = Convert.FromBase64String(imgDataStr);
                }
            }catch(Exception e)
            {
                this.Logger.Error(e);
            }
        }

        public Error DeleteAvator(string devGId)
        {
            Error error = new Error();

            if (String.IsNullOrEmpty(devGId))
            {
                this.Logger.Error("delete avator input dev gid is null");
                error.No = -998;
                return error;
            }
            try
            {
                lock(this._objLock)
                {
                    string cacheKey = this.ComposeAvatorCacheKey(devGId);
                    this.StoreSvc.ClearValue(cacheKey);
                }
            }
            catch (Exception e)
            {
                error.No = -999;
                this.Logger.Error(e);
            }
            return error;
        }
    }
}
