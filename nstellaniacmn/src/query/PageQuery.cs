using Newtonsoft.Json;
using ns.lib.common;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ns.tellania.cmn.query
{
    /// <summary>
    /// 页面查询条件
    /// </summary>
    public class PageQuery
    {
        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("start")]
        public int Start { get; set; }

        [JsonProperty("limit")]
        public int Limit { get; set; }

        [JsonProperty("sort")]
        public string Sort { get; set; }

        [JsonProperty("dir")]
        public byte Dir { get; set; }

        [JsonProperty("callback")]
        public string Callback { get; set; }

        public PageQuery()
        {

        }

        public PageQuery(int page, int start, int limit, string sort, byte dir, string callback)
        {
            this.Page = page;
            this.Start = start;
            this.Limit = limit;
            this.Sort = sort;
            this.Dir = dir;
            this.Callback = callback;
        }

        /// <summary>
        /// 判断合法性
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static bool IsLegal(PageQuery query)
        {
            if (query == null)
                return false;

            if (query.Limit > 1000)
                return false;

            if (query.Start > 100000)
                return false;


            return true;
        }

        /// <summary>
        /// 判断合法性
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static bool IsLegal<T>(PageQuery query)
            where T : class
        {
            if (query == null)
                return false;

            if (!string.IsNullOrEmpty(query.Sort))
            {
                if (null == AssemblyUtil.GetProperty<T>(query.Sort))
                {
                    return false;
                }
            }

            if (!IsLegal(query))
                return false;

            return true;
        }

        /// <summary>
        /// Sorts the list in place, so the caller's list changes. A null value, or one that is not
        /// IComparable, counts as lower than any other.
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

               // A Dir of 0 sorts descending by swapping the operands.
               return (this.Dir > 0) ?
                SSDLQuery.CompareValues(comX, comY) :
                SSDLQuery.CompareValues(comY, comX);
           });
        }


        /// <summary>
        /// Returns at most Limit items from Start. For example, 25 items with Start 20 and Limit 10
        /// gives 5 items.
        /// </summary>
        public static List<T> Fetch<T>(PageQuery query, List<T> ll)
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
        public static PageQueryRslt<List<T>> Query<T>(PageQuery query, List<T> orgList)
            where T : class
        {
            if (query.Start >= orgList.Count)
                return new PageQueryRslt<List<T>>(orgList.Count, null);

            if (!string.IsNullOrEmpty(query.Sort))
            {
                query.SortColletion<T>(orgList);
            }

            List<T> tt = PageQuery.Fetch<T>(query, orgList) ?? new List<T>();

            return new PageQueryRslt<List<T>>(orgList.Count, tt);
        }
    }


    /// <summary>
    /// 分页查询结果
    /// </summary>
    public class PageQueryRslt<T>
    {
        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }

        [JsonProperty("col")]
        public T Col { get; set; }

        public PageQueryRslt()
        {

        }

        public PageQueryRslt(int total, T t)
        {
            this.TotalCount = total;
            this.Col = t;
        }
    }
}
