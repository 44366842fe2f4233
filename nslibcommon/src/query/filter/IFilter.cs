namespace ns.lib.common.query.filter
{
    /// <summary>
    /// Common contract of the query filters that QueryUtil rebuilds from a FmtFilter.
    /// </summary>
    public interface IFilter
    {
        bool MatchValue(object obj);

        bool MatchObj(object obj);

        bool CanFilter<TObj>() where TObj : class;
    }
}
