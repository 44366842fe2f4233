/*
 * Fixes LineFilter_T to ulong, so the value at Field must be a boxed ulong.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class ULongLineFilter : LineFilter_T<ulong>
    {
        public ULongLineFilter() : base()
        {
        }
        
        public ULongLineFilter(string field, LineMatcher_T<ulong> matcher) : base(field, matcher)
        {
        }
    }
}
