/*
 * Keeps device share records as one JSON array under a single storage key, reading the whole list
 * for each query and writing it all back after each change. Device lookups and deletes require a
 * legal GUID and compare DevGId ignoring case. AddOrUpdate instead replaces by the share's own
 * GId.
 */
using ns.tellania.cmn;
using ns.tellania.xdevdata.devshare;
using ns.lib.common;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Dev.Cache
{
    public class DevShareCache
    {
        protected IStorageService StoreSvc;
        protected string CacheKey;
        protected IMyLog Logger;

        public DevShareCache(string cacheKey, IMyLog logger, IStorageService storeSvc)
        {
            this.CacheKey = cacheKey;
            this.Logger = logger;
            this.StoreSvc = storeSvc;
        }

        public IList<DevShare> GetCol()
        {
            return JsonConvert.DeserializeObject<List<DevShare>>(StoreSvc.GetValue(this.CacheKey, "")) ?? new List<DevShare>();
        }

        public void SetCol(IList<DevShare> devShareList)
        {
            // A null list serializes to "null", which GetCol later reads back as an empty list.
            String val = JsonConvert.SerializeObject(devShareList);
            this.StoreSvc.SetValue(this.CacheKey, val);
        }

        public IList<DevShare> GetByDevGId(String devGId)
        {
            // An illegal id yields an empty list, never null, so callers can iterate the result
            // directly.
            if (!GarsatorItem.IsLegalGuid(devGId))
                return new List<DevShare>();

            return this.GetCol().Where(c => devGId.Equals(c.DevGId,StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public IList<DevShare> DelByDevGId(String devGId)
        {
            if(!GarsatorItem.IsLegalGuid(devGId))
                return new List<DevShare>();

            IList<DevShare> col = this.GetCol();
            // Every share of the device is removed, and the removed records are returned.
            List<DevShare> will = col.Where(c => devGId.Equals(c.DevGId, StringComparison.OrdinalIgnoreCase)).ToList();
            foreach (var w in will)
                col.Remove(w);

            this.SetCol(col);

            return will.ToList();
        }

        public void AddOrUpdate(DevShare devShare)
        {
            if (null == devShare)
                return;

            IList<DevShare> col = this.GetCol();
            // ToList snapshots the matches, so removing them from col does not disturb the
            // enumeration.
            foreach (var d in col.Where(ds=>ds.GId.Equals(devShare.GId,StringComparison.OrdinalIgnoreCase)).ToList())
                col.Remove(d);

            col.Add(devShare);
            this.SetCol(col);
        }

    }
}
