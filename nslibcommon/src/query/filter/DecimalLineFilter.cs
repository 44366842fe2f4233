/*
 * Fixes LineFilter_T to decimal, so the value at Field must be a boxed decimal.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class DecimalLineFilter : LineFilter_T<decimal>
    {
        public DecimalLineFilter() : base()
        {
        }
        
        public DecimalLineFilter(string field, LineMatcher_T<decimal> matcher) : base(field, matcher)
        {
        }
    }
}
