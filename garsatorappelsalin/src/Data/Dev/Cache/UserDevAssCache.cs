/*
 * Keeps user-to-device associations as one JSON array under a single storage key, each keyed by
 * the pair of user id and device id compared ignoring case. Every lookup reads the whole list
 * through GetCol, and every change writes it all back through SetCol. Ids failing
 * GarsatorItem.IsLegalGuid are rejected before any read.
 */
using ns.lib.common;
using ns.tellania.xdevdata.ass; 
using System;
using System.Collections.Generic;
using System.Linq; 
using Newtonsoft.Json;
using ns.tellania.cmn;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Dev.Cache
{ 
    public class UserDevAssCache
    {
        protected IStorageService StoreSvc;
        protected string CacheKey;
        protected IMyLog Logger;

        public UserDevAssCache(string cacheKey, IMyLog logger, IStorageService storeSvc)
        {
            this.CacheKey = cacheKey;
            this.Logger = logger;
            this.StoreSvc = storeSvc;
        }

        public List<UserDevice> GetCol()
        {
            // A null from the store is turned into "" so the deserializer gets a string, and a
            // null result becomes an empty list.
            return JsonConvert.DeserializeObject<List<UserDevice>>(StoreSvc.GetValue(this.CacheKey,"")??"") ?? new List<UserDevice>();
        }

        public void SetCol(List<UserDevice> assList)
        {
            String val = JsonConvert.SerializeObject(assList ?? new List<UserDevice>());
            this.StoreSvc.SetValue(this.CacheKey, val??"");
        }

        public void ClearCol()
        {
            this.SetCol(null);
        }

        public void AddOrUpdate(UserDevice ass)
        {
            if (null == ass)
                return;

            if (!GarsatorItem.IsLegalGuid(ass.UserGId)|| !GarsatorItem.IsLegalGuid(ass.DevGId))
                return;

            List<UserDevice> col = this.GetCol();
            var r = col.Where(ud => ass.UserGId.Equals(ud.UserGId,StringComparison.OrdinalIgnoreCase)&& ass.DevGId.Equals(ud.DevGId,StringComparison.OrdinalIgnoreCase)).Take(1);
            // Replacing the matching pair keeps at most one entry per user and device, with the
            // newest appended last.
            if (r.Any())
                col.Remove(r.First());
            col.Add(ass);

            this.SetCol(col);
        }

        public UserDevice Get(string ugid, string dgid)
        {
            if (!GarsatorItem.IsLegalGuid(ugid)|| !GarsatorItem.IsLegalGuid(dgid))
                return null;

            var r= this.GetCol().Where(ud => ugid.Equals(ud.UserGId, StringComparison.OrdinalIgnoreCase)&& dgid.Equals(ud.DevGId, StringComparison.OrdinalIgnoreCase)).Take(1);
            if (!r.Any())
                return null;
            return r.First();
        }

        public List<UserDevice> GetByUserGId(string ugid)
        {
            // An illegal id returns null, while a legal id with no associations returns an empty
            // list, so callers must handle both.
            if (!GarsatorItem.IsLegalGuid(ugid))
                return null;

            return this.GetCol().Where(ud => ugid.Equals(ud.UserGId, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public List<UserDevice> GetByDevGId(string dgid)
        {
            if (!GarsatorItem.IsLegalGuid(dgid))
                return null;

            return this.GetCol().Where(ud => dgid.Equals(ud.DevGId, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public UserDevice DelByDevGId(string devGId)
        {
            UserDevice rmed = null;
            if (!GarsatorItem.IsLegalGuid(devGId))
                return rmed;

            List<UserDevice> col = this.GetCol();
            // Only the first association with this device is removed, even if several users share
            // it. The break is needed because removing from a list during foreach makes the next
            // step throw.
            foreach(var ass in col)
            {
                if (devGId.Equals(ass.DevGId, StringComparison.OrdinalIgnoreCase))
                {
                    rmed = ass;
                    col.Remove(ass);
                    break;
                }
            }

            // The list is written back even when nothing matched.
            this.SetCol(col);

            return rmed;
        }
    }
}
