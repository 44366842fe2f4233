/*
 * Keeps XDevFId records as one JSON array under a single storage key, with at most one record per
 * device id once written through AddOrUpdate. Get, AddOrUpdate and Remove hold one static lock, so
 * they are serialized across every instance regardless of cache key. Each read or write of the
 * list is logged at debug level. AddOrUpdate validates the record, removes any record for the same
 * device, then reads the list again and appends.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.fid;
using ns.lib.common;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Dev.Cache
{
    public class DevFIdCache
    {
        private static readonly object objLock = new object();
        protected IStorageService StoreSvc;
        protected string CacheKey;
        protected IMyLog Logger;

        public DevFIdCache(string cacheKey, IMyLog logger, IStorageService storeSvc)
        {
            this.CacheKey = cacheKey;
            this.Logger = logger;
            this.StoreSvc = storeSvc;
        }

        protected IList<XDevFId> GetCol()
        {
            var rslt = JsonConvert.DeserializeObject<List<XDevFId>>(StoreSvc.GetValue(CacheKey, "")) ?? new List<XDevFId>();
            // Doubling the braces changes only the logged text; the stored and returned data are
            // unaffected.
            this.Logger?.Debug("get xdev fid col:\r\n"+JsonConvert.SerializeObject(rslt).Replace("{","{{").Replace("}","}}"));
            return rslt;
        }

        protected void SetCol(IList<XDevFId> devList)
        {
            String val = JsonConvert.SerializeObject(devList ?? new List<XDevFId>());
            this.Logger?.Debug("set xdev fid col:\r\n" + val.Replace("{", "{{").Replace("}", "}}"));
            this.StoreSvc.SetValue(this.CacheKey, val ?? "");
        }

        public XDevFId Get(string devGId)
        {
            lock(objLock)
            {
                var r = GetCol().Where(c => (devGId ?? "").Equals(c.DevGId, StringComparison.OrdinalIgnoreCase)).Take(1);
                XDevFId rslt = r.Any() ? r.First() : null;

                this.Logger?.Debug("get xdev fid by devGId:" + devGId + ", rslt:\r\n" +
                    JsonConvert.SerializeObject(rslt).Replace("{","{{").Replace("}","}}"));

                return rslt;
            }

        }

        public Error AddOrUpdate(XDevFId dFId)
        {
            lock (objLock)
            {
                Error error = new Error();

                if (!XDevFId.IsLegal(dFId))
                {
                    error.No = -998;
                    this.Logger?.Error("input XDevFId ilegal");
                    return error;
                }


                // C# locks are re-entrant, so calling Remove, which takes the same lock, from
                // inside this lock does not block. Remove writes the list once, and the fresh
                // GetCol below sees that write.
                this.Remove(dFId.DevGId);

                this.Logger?.Debug("add xdev fid to cache, dfid:\r\n" + JsonConvert.SerializeObject(dFId).Replace("{","{{").Replace("}","}}"));
                IList<XDevFId> col = this.GetCol();
                col.Add(dFId);
                this.SetCol(col);

                return error;
            }

        }

        public XDevFId Remove(string devGId)
        {
            lock(objLock)
            {
                IList<XDevFId> col = this.GetCol();
                // This match ignores case, like Get, so an id differing only in case is also
                // removed and AddOrUpdate keeps a single entry.
                var ens = col.Where(c => (devGId ?? "").Equals(c.DevGId, StringComparison.OrdinalIgnoreCase)).ToList();
                foreach (var en in ens)
                    col.Remove(en);

                this.Logger?.Debug("remove xdev fid, devGId list:\r\n" + JsonConvert.SerializeObject(ens.ToList()).Replace("{","{{").Replace("}","}}"));

                this.SetCol(col);
                // Returns the first removed record, or null when nothing matched; the list is
                // written back even then.
                return ens.Any() ? ens.First() : null;
            }

        }

        public void Clean()
        {
            // Writes an empty JSON array without taking the lock.
            this.SetCol(new List<XDevFId>());
        }
    }
}
