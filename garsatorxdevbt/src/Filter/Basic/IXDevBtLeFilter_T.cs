namespace garsator.xdev.bt.Filter.Basic
{
    // device filter: advertisement records or name
    public interface IXDevBtLeFilter_T<T>
    {
        bool IsMatch(T t);
    }
}
