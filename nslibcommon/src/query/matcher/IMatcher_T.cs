namespace ns.lib.common.query.matcher
{
    /// <summary>
    /// Value matcher used by the filters.
    /// </summary>
    public interface IMatcher_T<T>
    {
        bool IsLegal();

        bool IsMatch(T t);
    }
}
