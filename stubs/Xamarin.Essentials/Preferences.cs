// Stand-in for Xamarin.Essentials' Preferences (its served netstandard build throws for every
// member, which are the phone's). The app's preferences are kept as one JSON object of strings in
// the file named by ELSALIN_PREFS, by default .elsalin_prefs.json in the user's home folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object _lock = new object();

        public static string Get(string key, string defaultValue)
        {
            lock (_lock)
            {
                return Load().TryGetValue(key, out string value) ? value : defaultValue;
            }
        }

        public static void Set(string key, string value)
        {
            lock (_lock)
            {
                var prefs = Load();
                prefs[key] = value;
                Save(prefs);
            }
        }

        public static void Remove(string key)
        {
            lock (_lock)
            {
                var prefs = Load();
                if (prefs.Remove(key))
                {
                    Save(prefs);
                }
            }
        }

        private static string FilePath()
        {
            string path = Environment.GetEnvironmentVariable("ELSALIN_PREFS");
            if (!string.IsNullOrEmpty(path))
            {
                return path;
            }
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, ".elsalin_prefs.json");
        }

        private static Dictionary<string, string> Load()
        {
            string path = FilePath();
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        private static void Save(Dictionary<string, string> prefs)
        {
            File.WriteAllText(FilePath(), JsonConvert.SerializeObject(prefs, Formatting.Indented));
        }
    }
}
