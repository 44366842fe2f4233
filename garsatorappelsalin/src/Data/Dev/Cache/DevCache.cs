/*
 * Keeps the whole device list as one JSON array under a single storage key and implements
 * IXDevStore over it. Every query reads and deserializes the full list through GetCol. Every
 * change edits that list in memory and writes all of it back through SetCol, so a change persists
 * only once SetCol runs. Devices are matched by GId ignoring case, and only the first match is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq; 
using ns.tellania.cmn;
using ns.tellania.xdevdata.dev;
using ns.lib.common;
using Newtonsoft.Json;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Dev.Cache
{
    public class DevCache : IXDevStore
    {
        protected IStorageService StoreSvc;
        protected string CacheKey;
        protected IMyLog Logger;

        public DevCache(string cacheKey, IMyLog logger, IStorageService storeSvc)
        {
            this.CacheKey = cacheKey;
            this.Logger = logger;
            this.StoreSvc = storeSvc;
        }

        public IList<XDev> GetCol()
        {
            // A missing value read as "" deserializes to null in Json.NET, which becomes an empty
            // list, so callers never get null.
            return JsonConvert.DeserializeObject<List<XDev>>(StoreSvc.GetValue(this.CacheKey,"")) ?? new List<XDev>();
        }

        public void SetCol(IList<XDev> devList)
        {
            String val = JsonConvert.SerializeObject(devList ?? new List<XDev>());
            this.StoreSvc.SetValue(this.CacheKey, val??"");
        }

        public void ClearCol()
        {
            // Passing null makes SetCol store an empty JSON array rather than remove the key.
            this.SetCol(null);
        }

        public void AddOrUpdate(XDev dev)
        {
            if (null == dev)
                return;

            if (String.IsNullOrEmpty(dev.GId))
                return;

            IList<XDev> col = this.GetCol();
            // The match lambdas read GId on stored entries, so they rely on each stored device
            // having a GId; this method ensures that for what it adds by rejecting empty ones
            // above.
            var r = col.Where(d => d.GId.Equals(dev.GId, StringComparison.OrdinalIgnoreCase)).Take(1);
            // The old entry is removed and the new one appended, so an update moves the device to
            // the end of the list; only one older copy is removed per call.
            if (r.Any())
                col.Remove(r.First());
            col.Add(dev);

            this.SetCol(col);
        }

        public XDev Get(string gid)
        {
            if (String.IsNullOrEmpty(gid))
                return null;

            var r= this.GetCol().Where(d => d.GId.Equals(gid, StringComparison.OrdinalIgnoreCase)).Take(1);
            if (!r.Any())
                return null;
            return r.First();
        }

        public XDev Delete(string gid)
        {
            if (String.IsNullOrEmpty(gid))
                return null;

            IList<XDev> col = this.GetCol();
            var r = col.Where(d => d.GId.Equals(gid, StringComparison.OrdinalIgnoreCase)).Take(1);
            if (r.Any())
            {
                XDev xdev = r.First();
                col.Remove(xdev);
                this.SetCol(col);
                return xdev;
            }

            return null;
        }

        public XDev UpdateName(string gid, string name,long tms)
        {
            if (String.IsNullOrEmpty(gid))
                return null;

            name = name ?? "";

            IList<XDev> col = this.GetCol();
            var r = col.Where(d => d.GId.Equals(gid, StringComparison.OrdinalIgnoreCase)).Take(1);
            if (r.Any())
            {
                // The device found is an element of col, so editing it and then writing col back
                // persists the change; the same object is returned with its new Name and
                // LastModify.
                XDev xdev = r.First();
                xdev.Name = name;
                xdev.LastModify = tms;

                this.SetCol(col);
                return xdev;
            }

            return null;
        }

        public XDev UpdateToken(string gid, byte[] tokenArr, long tms)
        {
            if (String.IsNullOrEmpty(gid) || null== tokenArr)
                return null; 

            IList<XDev> col = this.GetCol();
            var r = col.Where(d => d.GId.Equals(gid, StringComparison.OrdinalIgnoreCase)).Take(1);
            if (r.Any())
            {
                XDev xdev = r.First();
                // A device without Ext gets a new one before the token is set. Token changes stamp
                // Ext.LastTokenModify and leave LastModify untouched, unlike the other updates.
                xdev.Ext = xdev.Ext ?? new XDevExt();

                xdev.Ext.TokenArr = tokenArr.ToList();
                xdev.Ext.LastTokenModify = tms;
                this.SetCol(col);
                return xdev;
            }

            return null;
        }

        public XDev UpdateLimit(string gid, IList<XDevLimitItem> limits, long tms)
        {
            if (String.IsNullOrEmpty(gid) || null == limits )
                return null;

            IList<XDev> col = this.GetCol();
            var r = col.Where(d => d.GId.Equals(gid, StringComparison.OrdinalIgnoreCase)).Take(1);
            if (r.Any())
            {
                XDev xdev = r.First();
                // The given list replaces the old limits outright rather than being merged into
                // them.
                xdev.Limit = limits;
                xdev.LastModify = tms;
                this.SetCol(col);
                return xdev;
            }

            return null;
        }

        public XDev UpdateLimitConsume(string gid, IList<XDevLimitConsumeItem> limitConsumes, long tms)
        {
            if (String.IsNullOrEmpty(gid) || null == limitConsumes)
                return null;

            IList<XDev> col = this.GetCol();
            var r = col.Where(d => d.GId.Equals(gid, StringComparison.OrdinalIgnoreCase)).Take(1);
            if (r.Any())
            {
                XDev xdev = r.First();
                xdev.LimitConsume = limitConsumes;
                xdev.LastModify = tms;
                this.SetCol(col);
                return xdev;
            }

            return null;
        }
    }
}
