/*
 * Stores string settings in Xamarin.Essentials Preferences behind IStorageService. Null or empty
 * keys are ignored, and GetValue returns an empty string for them. Null values and null defaults
 * become empty strings before they reach Preferences.
 */
using System.Collections.Generic;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Service
{
    public class LocalStoreService : IStorageService
    {
        public void ClearValue(string key)
        {
            if(string.IsNullOrEmpty(key))
            {
                return;
            }

            Xamarin.Essentials.Preferences.Remove(key);
        }
        public string GetValue(string key, string defaultVa)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            // Because a null default becomes empty, a missing key reads back as "".
            defaultVa = defaultVa ?? string.Empty;

            return Xamarin.Essentials.Preferences.Get(key, defaultVa);
        }
        public void SetValue(string key,string va)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            va = va ?? string.Empty;

            Xamarin.Essentials.Preferences.Set(key, va);
        }
    }
}
