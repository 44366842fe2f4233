/*
 * Keeps a process-wide table of allowed limit names read from a JSON file. The table is built on
 * first use and can be replaced later by calling LoadFromJsonFile directly. IsLimitNameExists
 * reads through VerifyDic, so the first name lookup triggers the file read.
 */
using ns.tellania.cmn;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ns.tellania.xdevdata.dev
{
    public class XDevLimitVerify {
        /// <summary>
        /// Guards only the lazy first load in VerifyDic; a direct call to LoadFromJsonFile does not
        /// take it.
        /// </summary>
        private static readonly object _lock = new object();

        private static Dictionary<string, XDevLimitVerifyItem> _verifyDic { get; set; }

        public static Dictionary<string, XDevLimitVerifyItem> VerifyDic
        {
            get
            {
                if (_verifyDic != null)
                {
                    return _verifyDic;
                }
                // Double-checked: a second thread waiting here finds the table already built and
                // skips a second read.
                lock (_lock)
                {
                    if (_verifyDic != null)
                    {
                        return _verifyDic;
                    }
                    // If the file cannot be opened, the exception leaves _verifyDic null, so the
                    // next access tries again.
                    LoadFromJsonFile(null);
                }
                return _verifyDic;
            }
        }

        public static void LoadFromJsonFile(string file)
        {
            // Relative path, resolved against the current working directory.
            file = file ?? "./xdev.limit.verify.json";
            List<XDevLimitVerifyItem> items;
            using (var readr = new StreamReader(file))
            {
                var jsonReader = new JsonTextReader(readr);
                JsonSerializer serializer = new JsonSerializer();
                // A JSON null yields an empty list, so every name lookup then returns false.
                items = serializer.Deserialize<List<XDevLimitVerifyItem>>(jsonReader) ?? new List<XDevLimitVerifyItem>();
            }
            var dic = new Dictionary<string, XDevLimitVerifyItem>();
            foreach (var item in items)
            {
                // For duplicate names, the last entry in the file wins.
                if (dic.ContainsKey(item.Name))
                {
                    dic[item.Name] = item;
                }
                else
                {
                    dic.Add(item.Name, item);
                }
            }
            // The finished dictionary is assigned in one step, so readers never see a half-filled
            // table.
            _verifyDic = dic;
        }

        public static bool IsLimitNameExists(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            return VerifyDic.ContainsKey(name);
        }
    }

    public class XDevLimitVerifyItem {
        
        public string Name { get; set; }

        public string Desc { get; set; }
    }
}
