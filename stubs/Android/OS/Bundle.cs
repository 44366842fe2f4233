// Stand-in for Mono.Android's Android.OS.Bundle: a map of named values.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle
    {
        protected readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutInt(string key, int value) => values[key] = value;
        public void PutString(string key, string value) => values[key] = value;
        public int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
        public object Get(string key) => values.TryGetValue(key, out var v) ? v : null;
    }
}
