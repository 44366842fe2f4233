using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using Newtonsoft.Json;
using ns.lib.common;

namespace ns.tellania.cmn.query
{
    /// <summary>
    /// 依次递增的查询语句
    /// </summary>
    public class SSDLQuery
    {
        [JsonProperty("start")]
        public int Start { get; set; }

        [JsonProperty("sort")]
        public string Sort { get; set; }

        [JsonProperty("dir")]
        public byte Dir { get; set; }

        [JsonProperty("limit")]
        public int Limit { get; set; }

        public SSDLQuery()
        {

        }

        public SSDLQuery(int start, int lmt)
        {
            this.Start = start;
            this.Limit = lmt;
        }

        public SSDLQuery(int start, string sort, bool dir, int lmt)
        {
            this.Start = start;
            this.Sort = sort;
            // true maps to 1, which sorts ascending.
            this.Dir = Convert.ToByte(dir ? 1 : 0);
            this.Limit = lmt;
        }

        public const int MaxLimit = 2000;

        /// <summary>
        /// 判断合法性
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static bool IsLegal(SSDLQuery query)
        {
            if (query == null)
                return false;

            if (query.Limit > MaxLimit)
                return false;

            

            return true;
        }

        public static bool IsLegal<T>(SSDLQuery query)
            where T : class
        {
            if (!SSDLQuery.IsLegal(query))
                return false;

            if (!string.IsNullOrEmpty(query.Sort))
            {
                if (null == AssemblyUtil.GetProperty<T>(query.Sort))
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Sorts the list in place, the same way as PageQuery.SortColletion: Dir greater than 0 is
        /// ascending, otherwise descending.
        /// </summary>
        public void SortColletion<T>(List<T> orgList)
            where T : class
        {
            if (string.IsNullOrEmpty(this.Sort))
                return;

            if (orgList == null)
                return;

            if (orgList.Count == 0)
                return;

            PropertyInfo pi = AssemblyUtil.GetProperty<T>(this.Sort);

            orgList.Sort(delegate (T x, T y)
            {
                IComparable comX = pi.GetValue(x) as IComparable;
                IComparable comY = pi.GetValue(y) as IComparable;

                return (this.Dir > 0)?
                 CompareValues(comX, comY) :
                 CompareValues(comY, comX);
            });
        }

        internal static int CompareValues(IComparable a, IComparable b)
        {
            if (a == null)
                return (b == null) ? 0 : -1;
            if (b == null)
                return 1;
            return a.CompareTo(b);
        }

        /// <summary>
        /// Same clamping as PageQuery.Fetch: for example, 25 items with Start 20 and Limit 10 gives
        /// 5 items.
        /// </summary>
        public static List<T> Fetch<T>(SSDLQuery query, List<T> ll)
        {
            if (query.Start >= ll.Count)
                return new List<T>();

            int lmt = ll.Count >= query.Start + query.Limit ? query.Limit : ll.Count - query.Start;

            return ll.GetRange(query.Start, lmt);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <param name="orgList"></param>
        /// <returns></returns>
        public static List<T> Query<T>(SSDLQuery query, List<T> orgList)
            where T : class
        {
            if (query.Start >= orgList.Count)
                return new List<T>();

            if (!string.IsNullOrEmpty(query.Sort))
            {
                query.SortColletion<T>(orgList);
            }

            return SSDLQuery.Fetch<T>(query, orgList);
        }
    }
}
