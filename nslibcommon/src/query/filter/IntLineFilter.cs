/*
 * Fixes LineFilter_T to int, so the value at Field must be a boxed int.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class IntLineFilter : LineFilter_T<int>
    {
        public IntLineFilter() : base()
        {
        }
        
        public IntLineFilter(string field, LineMatcher_T<int> matcher) : base(field, matcher)
        {
        }
    }
}
