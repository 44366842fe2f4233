/*
 * Validates phone numbers written as a calling code, one space and a subscriber number, using a
 * table of PhoneNoValidationItem rules keyed by CR. LoadConfig replaces the whole table, either
 * from a JSON file or from a list. If nothing has been loaded, the first read of the table loads a
 * default JSON file. Lookups by CRCode scan the table's values, and IsLegalInCrSpaceNo combines
 * that lookup with length, digit and prefix checks from the matched item.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace ns.lib.validation.no
{
    public class PhoneNoValidation
    {
        public static void LoadConfig(string file)
        {
            PhoneNoValidationConfig.LoadFromJsonFile(file);
        }

        public static void LoadConfig(List<PhoneNoValidationItem> items)
        {
            PhoneNoValidationConfig.Load(items);
        }

        /// <summary>
        /// Null is looked up as the empty key, and an unknown CR gives null rather than throwing;
        /// reading CRValidationItemDic may trigger the default file load.
        /// </summary>
        public static string GetCRCode(string cr)
        {
            cr = cr ?? "";

            if (PhoneNoValidationConfig.CRValidationItemDic.ContainsKey(cr) == false)
            {
                return null;
            }

            return PhoneNoValidationConfig.CRValidationItemDic[cr].CRCode;
        }

        /// <summary>
        /// 根据CR区域码获取电话验证对象
        /// </summary>
        /// <param name="crCode"></param>
        /// <returns></returns>
        public static PhoneNoValidationItem GetValidationItemByCrCode(string crCode)
        {
            crCode = crCode ?? "";

            // Linear scan of all items; if several share a CRCode, the one returned is whichever
            // the dictionary enumerates first.
            var item = from i in PhoneNoValidationConfig.CRValidationItemDic.Values where crCode == i.CRCode select i;

            var taked = item.Take(1);
            if (taked.Any() == false)
            {
                return null;
            }

            return taked.First();
        }

        /// <summary>
        /// 空格国际格式电话号码验证
        /// 格式：国际代码（如86） + 空格 + 电话号码
        /// </summary>
        /// <param name="phoneNo">电话号码</param>
        /// <returns></returns>
        public static bool IsLegalInCrSpaceNo(string phoneNo)
        {
            if (string.IsNullOrEmpty(phoneNo))
            {
                return false;
            }

            string no = phoneNo;
            // Only a single leading '+' is dropped, so "+86 13800000000" becomes "86 13800000000".
            if (phoneNo.StartsWith('+'))
            {
                no = phoneNo.Substring(1);
            }

            // Exactly one space is required; a double space yields three parts and the number is
            // rejected.
            var parts = no.Split(" ");
            if (2 != parts.Length)
            {
                return false;
            }

            // Leading zeros on the code are ignored, so "0086" is looked up as "86".
            var validationItem = GetValidationItemByCrCode(parts[0].TrimStart('0'));
            if (null == validationItem)
            {
                return false;
            }

            string no2 = parts[1];
            // Bounds are inclusive and apply to the subscriber part only, not the calling code.
            if (no2.Length < validationItem.NoMinLen ||
                no2.Length > validationItem.NoMaxLen)
            {
                return false;
            }

            if (false == BasicValidation.IsNumber(no2))
            {
                return false;
            }

            // A null or empty prefix list accepts any start; otherwise the number must begin with
            // at least one listed prefix.
            if (null != validationItem.NoPrefixes && validationItem.NoPrefixes.Count>0)
            {
                var f = from p in validationItem.NoPrefixes where no2.StartsWith(p) select p;

                if (f.Take(1).Any() == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 去除电话的左侧字符'0'和'+'
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        public static string TrimLeft(string phone)
        {
            // The order matters: "+0086" loses '+' then zeros to give "86", while "0+86" only
            // loses its zero and keeps "+86".
            phone = phone.TrimStart('+');
            phone = phone.TrimStart('0');
            return phone;
        }
    }

    internal class PhoneNoValidationConfig
    {
        private static readonly object _lock = new object();

        private static Dictionary<string, PhoneNoValidationItem> _crValidationItemDic = null;

        /// <summary>
        /// Double-checked lazy load. The unlocked check skips locking once a table exists, and the
        /// second check stops a waiting thread from reloading after another finished.
        /// LoadFromJsonFile then calls Load, which takes the same lock again; C# locks allow this
        /// re-entry on the same thread.
        /// </summary>
        public static Dictionary<string, PhoneNoValidationItem> CRValidationItemDic
        {
            get
            {
                if (null != _crValidationItemDic)
                {
                    return _crValidationItemDic;
                }

                lock (_lock)
                {
                    if (null != _crValidationItemDic)
                    {
                        return _crValidationItemDic;
                    }

                    LoadFromJsonFile(null);
                }

                return _crValidationItemDic;
            }
        }

        /// <summary>
        /// A later item with the same CR overwrites an earlier one. The dictionary is filled
        /// completely before being assigned to the field, so if an item with a null CR makes
        /// Dictionary throw, the previous table stays in place.
        /// </summary>
        public static void Load(List<PhoneNoValidationItem> items)
        {
            lock (_lock)
            {
                var dic = new Dictionary<string, PhoneNoValidationItem>();

                foreach (var item in items)
                {
                    if (dic.ContainsKey(item.CR))
                    {
                        dic[item.CR] = item;
                    }
                    else
                    {
                        dic.Add(item.CR, item);
                    }
                }

                _crValidationItemDic = dic;
                return;
            }
        }

        public static void LoadFromJsonFile(string file)
        {
            // A null file selects the default path, which is resolved against the process's
            // current directory.
            file = file ?? @"./ns.lib.validation.config/phoneno.validation.config.json";

            using (var sr= new StreamReader(file))
            {
                var jsonReader = new JsonTextReader(sr);

                JsonSerializer serializer = new JsonSerializer();
                var items = serializer.Deserialize<List<PhoneNoValidationItem>>(jsonReader);

                // Deserialization runs before Load takes the lock, so a malformed file throws
                // before the existing table is replaced.
                Load(items);
            }        
        }
    }

    /// <summary>
    /// One rule set per CR, as mapped from the JSON property names below.
    /// </summary>
    public class PhoneNoValidationItem
    {
        /// <summary>
        /// 地区代码
        /// </summary>
        [JsonProperty("cr")]
        public string CR { get; set; }

        /// <summary>
        /// 国家描述
        /// </summary>
        [JsonProperty("desc")]
        public string Desc { get; set; }

        /// <summary>
        /// 国家代码
        /// </summary>
        [JsonProperty("crCode")]
        public string CRCode { get; set; }


        /// <summary>
        /// 国家电话号码验证中文号码最小长度（包含0）
        /// </summary>
        [JsonProperty("noMinLen")]
        public int NoMinLen { get; set; }

        /// <summary>
        /// 国家电话号码验证中文号码最大长度（包含0）
        /// </summary>
        [JsonProperty("noMaxLen")]
        public int NoMaxLen { get; set; }

        /// <summary>
        /// 国家电话号码验证中文号码合法的前缀
        /// </summary>
        [JsonProperty("noPrefixes")]
        public List<string> NoPrefixes { get; set; }
    }
}
