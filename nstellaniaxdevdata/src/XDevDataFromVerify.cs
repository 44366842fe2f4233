/*
 * Decides whether a source string of the form head,item1,item2; is allowed by matching it against
 * rules read from a JSON file. IsLegal splits the input with XDevFromVerifyItem and takes every
 * rule with the same head. It accepts if any of those rules has no items, or lists only items
 * found in the body. The rules are static shared state, loaded lazily on the first read of
 * VerifyItemList or replaced by LoadFromJsonFile.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.Concurrent;

namespace ns.tellania.xdevdata
{
    /// <summary>
    /// 设备数据来源验证
    /// </summary>
    public class XDevDataFromVerify
    {
        private static readonly object _lock = new object();
        private static List<XDevFromVerifyItem> _verifyItemList = null;
        /// <summary>
        /// 来源验证项目
        /// </summary>
        public static List<XDevFromVerifyItem> VerifyItemList {
            get {
                if (_verifyItemList != null)
                    return _verifyItemList;

                lock (_lock)
                {
                    // Checked again under the lock because another thread may have loaded the list
                    // while this one waited.
                    if (_verifyItemList != null)
                        return _verifyItemList;

                    using (var stream = new StreamReader("./ns.tellania.xdevdata.config/xdev.from.verify.json"))
                    {
                        var jsonReader = new JsonTextReader(stream);
                        var jsonSerializer = new JsonSerializer();
                        // If the file deserializes to null, the field stays null and the next read
                        // of the property opens the file again.
                        _verifyItemList = jsonSerializer.Deserialize<List<XDevFromVerifyItem>>(jsonReader);
                    }
                }

                return _verifyItemList;
            }
        }

        /// <summary>
        /// 从json文件加载出来
        /// </summary>
        /// <param name="file"></param>
        public static void LoadFromJsonFile(string file)
        {
            // Replaces the shared list that later reads of VerifyItemList return; a null path
            // falls back to a different relative file than the lazy loader reads.
            file = file ?? "./user.from.verify.json";
            using (var stream = new StreamReader(file))
            {
                var jsonReader = new JsonTextReader(stream);
                var jsonSerializer = new JsonSerializer();
                _verifyItemList = jsonSerializer.Deserialize<List<XDevFromVerifyItem>>(jsonReader);
            }
        }

        /// <summary>
        /// A列表是否有包含B列表所有项目
        /// </summary>
        /// <param name="aList"></param>
        /// <param name="bList"></param>
        /// <returns>返回判断结果</returns>
        protected static bool AContainsB(List<string> aList, List<string> bList)
        {
            // Length is compared before matching, so a B that repeats an item needs an A at least
            // as long: A [x] and B [x, x] gives false.
            if (aList.Count < bList.Count) return false;

            foreach (var b in bList)
            {
                // Ordinal, case-sensitive match; the order of items in A does not matter.
                var some = aList.Where(a => a.Equals(b)).Take(1);
                if (!some.Any())
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// 检查一个DevGID或者设备携带的token中表述的来源是否合法
        /// </summary>
        /// <param name="from">DevGID或者设备携带的token中表述的来源</param>
        /// <returns>返回检查结果</returns>
        public static bool IsLegal(string from)
        {
            if (string.IsNullOrEmpty(from))
                return false;

            var from_head = XDevFromVerifyItem.FetchHead(from);
            var from_body_items = XDevFromVerifyItem.FetchBodyItems(from) ?? new List<string>();

            var some = VerifyItemList.Where(item => item.Head.Equals(from_head));

            if (!some.Any()) return false;

            foreach (var item in some)
            {
                // A rule with null or empty items accepts any source with its head.
                if (item.Items == null) return true;

                if (item.Items.Count == 0) return true;

                // Rule h with items [a, b] accepts "h,b,a,c;" but rejects "h,a;", whose body is
                // shorter.
                if (AContainsB(from_body_items, item.Items)) return true;
            }

            return false;

        }

    }

    /// <summary>
    /// 设备数据来源验证项
    /// </summary>
    public class XDevFromVerifyItem
    {
        /// <summary>
        /// 来源头
        /// </summary>
        [JsonProperty("from")]
        public string Head { get; set; }

        /// <summary>
        /// 来源条目
        /// </summary>
        [JsonProperty("items")]
        public List<string> Items { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [JsonProperty("desc")]
        public string Desc { get; set; }

        /// <summary>
        /// 拼装成来源字符串
        /// </summary>
        /// <returns>返回拼装结果</returns>
        public string ToFrom()
        {
            var strBuilder = new System.Text.StringBuilder();
            strBuilder.Append(Head);
            // Head "h" with Items [a, b] gives "h,a,b;", and empty Items gives "h;"; FetchHead and
            // FetchBodyItems split these back into the same parts.
            foreach (var item in Items)
            {
                strBuilder.Append($",{item}");
            }
            strBuilder.Append(";");

            return strBuilder.ToString();
        }

        /// <summary>
        /// 从来源串中提取头
        /// </summary>
        /// <param name="from">来源串</param>
        /// <returns>返回提取出来的头</returns>
        public static string FetchHead(string from)
        {
            if (string.IsNullOrEmpty(from))
                return string.Empty;

            // The head is everything before the first comma, after one trailing ';' is stripped.
            // For "a,b,c;" it is "a", and for "a;" it is "a".
            return (from.EndsWith(';') ? from.Remove(from.Length - 1) : from).Split(",")[0];
        }

        /// <summary>
        /// 从来源串中提取体
        /// </summary>
        /// <param name="from">来源串</param>
        /// <returns>返回提取出来的体(只是头后的所有条目，不包含头)</returns>
        public static List<string> FetchBodyItems(string from)
        {
            var tempFrom = from.EndsWith(';') ? from.Remove(from.Length - 1) : from;

            var items = tempFrom.Split(",").ToList();
            // Split returns at least one element, so index 0 always exists; empty pieces are kept,
            // so "h,,a;" yields ["", "a"].
            items.RemoveAt(0);

            return items;
        }

        /// <summary>
        /// 构造来源字符串
        /// </summary>
        /// <param name="head">来源头</param>
        /// <param name="body">来源体</param>
        /// <returns>返回构造结果</returns>
        public static string ContructFrom(string head, string body)
        {
            // body is inserted as is, so "h" and "a,b" give "h,a,b;"; an empty body gives "h,;",
            // whose body parses as one empty item.
            return $"{head},{body};";
        }



    }
}
