/*
 * Stores each value of type T as JSON under its own key in the storage service. Subclasses set
 * StoreSvc and Logger and choose the keys.
 */
using ns.lib.common;
using System;
using Newtonsoft.Json;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Dev.Cache
{
    public class KVCache_T<T> where T : class
    {
        protected IStorageService StoreSvc;
        protected IMyLog Logger;

        public T Get(string key)
        {
            string val = this.StoreSvc.GetValue(key, "");
            // An empty value means nothing is stored, so null is returned without calling the
            // deserializer.
            if (!String.IsNullOrEmpty(val))
                return JsonConvert.DeserializeObject<T>(val);

            return null;
        }

        public void Set(string key, T t)
        {
            if (String.IsNullOrEmpty(key))
                return;
            // Setting null removes the key instead of storing the text "null".
            if (null == t)
            {
                this.StoreSvc.ClearValue(key);
                return;
            }

            string val = JsonConvert.SerializeObject(t);
            this.StoreSvc.SetValue(key, val);
        }

        public T Del(string key)
        {
            if (String.IsNullOrEmpty(key))
                return null;
            // The value is read before it is cleared, so Del can return what was removed, or null.
            var t = this.Get(key);
            this.StoreSvc.ClearValue(key);

            return t;
        }
    }
}
