/*
 * Fixes LineFilter_T to long, so the value at Field must be a boxed long.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class LongLineFilter : LineFilter_T<long>
    {
        public LongLineFilter() : base()
        {
        }
        
        public LongLineFilter(string field, LineMatcher_T<long> matcher) : base(field, matcher)
        {
        }
    }
}
