using Newtonsoft.Json;
using ns.tellania.cmn;
using ns.tellania.cmn.query;
using ns.lib.common.query;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.cmn.req
{
    public class FiltersPageQueryReq : GarsatorItem
    {
        /// <summary>
        /// 过滤器列表
        /// </summary>
        [JsonProperty("filters")]
        public List<FmtFilter> Filters { get; set; }

        /// <summary>
        /// 查询
        /// </summary>
        [JsonProperty("query")]
        public PageQuery Query { get; set; }

        public FiltersPageQueryReq()
        {

        }

        public FiltersPageQueryReq(List<FmtFilter> filters, PageQuery query)
        {
            this.Filters = filters;
            this.Query = query;
        }

        public FiltersPageQueryReq(FmtFilter filter, PageQuery query)
        {
            this.Filters = new List<FmtFilter>() { filter };
            this.Query = query;
        }

        /// <summary>
        /// A null Query fails PageQuery.IsLegal. Null filters are accepted.
        /// </summary>
        public static bool IsLegal(FiltersPageQueryReq req)
        {
            if (req == null)
                return false;

            if(!PageQuery.IsLegal(req.Query))
                return false;

            if (req.Filters == null)
                return true;

            return QueryUtil.CheckFmtFilters(req.Filters);
        }

        public static bool IsLegal<T>(FiltersPageQueryReq req)
            where T : class
        {
            if (req == null)
                return false;

            if (!PageQuery.IsLegal<T>(req.Query))
                return false;

            if (req.Filters == null)
                return true;

            return QueryUtil.CheckFmtFilters<T>(req.Filters);
        }

        /// <summary>
        /// Expects req and req.Query to be non-null; run IsLegal first.
        /// </summary>
        public static PageQueryRslt<List<T>> FilterCollection<T>(FiltersPageQueryReq req, List<T> orgList)
            where T : class
        {
            if (orgList == null)
                return new PageQueryRslt<List<T>>(0, null);

            if (orgList.Count == 0)
                return new PageQueryRslt<List<T>>(0, null);

            List<T> ll = orgList;
            if (req.Filters != null)
            {
                if (req.Filters.Count > 0)
                {
                    // Filtering uses the full list size as its bound, so no matching row is cut
                    // off before paging.
                    ll = QueryUtil.FilterCollection<T>(orgList, req.Filters, orgList.Count).ToList();
                }
            }
            // The total count is the size of the list after filtering.
            if (req.Query.Start >= ll.Count)
                return new PageQueryRslt<List<T>>(ll.Count, null);

            return PageQuery.Query<T>(req.Query, ll);
        }
    }
}
