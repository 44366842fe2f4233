/*
 * Fixes LineFilter_T to uint, so the value at Field must be a boxed uint.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class UIntLineFilter : LineFilter_T<uint>
    {
        public UIntLineFilter() : base()
        {
        }
        
        public UIntLineFilter(string field, LineMatcher_T<uint> matcher) : base(field, matcher)
        {
        }
    }
}
