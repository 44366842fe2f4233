/*
 * Fixes LineFilter_T to short, so the value at Field must be a boxed short.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class ShortLineFilter : LineFilter_T<short>
    {
        public ShortLineFilter() : base()
        {
        }
        
        public ShortLineFilter(string field, LineMatcher_T<short> matcher) : base(field, matcher)
        {
        }
    }
}
