using ns.tellania.cmn;
using ns.tellania.cmn.query;
using ns.lib.common.query;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.usermngcache.req
{
    /// <summary>
    /// Request that narrows a list with two filter lists and then pages it with Query; OrFilters
    /// and AndFilters may each be null, but Query must be set.
    /// </summary>
    public class MixFiltersPageQueryReq : GarsatorItem
    {
        /// <summary>
        /// OrFilters
        /// </summary>
        [JsonProperty("orFilters")]
        public List<FmtFilter> OrFilters { get; set; }

      
        /// <summary>
        /// AndFilters
        /// </summary>
        [JsonProperty("andFilters")]
        public List<FmtFilter> AndFilters { get; set; }

        /// <summary>
        /// Query
        /// </summary>
        [JsonProperty("query")]
        public PageQuery Query { get; set; }


        public MixFiltersPageQueryReq()
        {

        }

        public MixFiltersPageQueryReq(FmtFilter orFmtFlt, FmtFilter andFmtFlt, PageQuery query)
        {
            OrFilters = new List<FmtFilter>() { orFmtFlt };
            AndFilters = new List<FmtFilter>() { andFmtFlt };
            Query = query;
        }

        public MixFiltersPageQueryReq(List<FmtFilter> orFmtFlts, List<FmtFilter> andFmtFlts, PageQuery query)
        {
            OrFilters = orFmtFlts;
            AndFilters = andFmtFlts;
            Query = query;
        }

        /// <summary>
        /// Null filter lists are accepted and skip their check; a null request or null Query is
        /// rejected.
        /// </summary>
        public static bool IsLegal(MixFiltersPageQueryReq req)
        {
            if (req == null)
                return false;

            if (req.Query == null)
                return false;

            if (!PageQuery.IsLegal(req.Query))
                return false;

            if (req.OrFilters != null)
            {
                if (!QueryUtil.CheckFmtFilters(req.OrFilters))
                    return false;
            }

            if (req.AndFilters != null)
            {
                if (!QueryUtil.CheckFmtFilters(req.AndFilters))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Same as IsLegal, but also checks sort and filter names against the members of T.
        /// </summary>
        public static bool IsLegal<T>(MixFiltersPageQueryReq req)
            where T : class
        {
            if (req == null)
                return false;

            if (req.Query == null)
                return false;

            if (!PageQuery.IsLegal<T>(req.Query))
                return false;

            if (req.OrFilters != null)
            {
                if (!QueryUtil.CheckFmtFilters<T>(req.OrFilters))
                    return false;
            }

            if (req.AndFilters != null)
            {
                if (!QueryUtil.CheckFmtFilters<T>(req.AndFilters))
                    return false;
            }


            return true;
        }

        /// <summary>
        /// Expects req and req.Query to be non-null; run IsLegal first. A null or empty source list
        /// gives a total of zero and no page.
        /// </summary>
        public static PageQueryRslt<List<T>> FilterCollection<T>(MixFiltersPageQueryReq req, List<T> orgList)
            where T : class
        {
            if (orgList == null)
                return new PageQueryRslt<List<T>>(0, null);

            if (orgList.Count == 0)
                return new PageQueryRslt<List<T>>(0, null);

            List<FmtFilter> orFilters = req.OrFilters ?? (new List<FmtFilter>());
            List<FmtFilter> andFilters = req.AndFilters ?? (new List<FmtFilter>());

            // With no filters nothing can shrink the list, so a start past its end returns the
            // full count without filtering.
            if (req.Query.Start >= orgList.Count)
            {
                if (orFilters.Count == 0 && andFilters.Count == 0)
                {
                    return new PageQueryRslt<List<T>>(orgList.Count, null);
                }
            }

            // AndFilters filter first
            List<T> tt = QueryUtil.FilterCollectionMatchFilters<T>(orgList, req.AndFilters, orgList.Count);

            // OrFilters filter second
            tt = QueryUtil.FilterCollectionMatchAnyFilter<T>(tt, req.OrFilters, tt.Count).ToList();

            // The total count in the result is the size of the list after both filter passes, not
            // the size of the source list.
            return PageQuery.Query<T>(req.Query, tt);
        }
    }
}
