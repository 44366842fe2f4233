/*
 * Fixes LineFilter_T to double, so the value at Field must be a boxed double.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class DoubleLineFilter : LineFilter_T<double>
    {
        public DoubleLineFilter() : base()
        {
        }
        
        public DoubleLineFilter(string field, LineMatcher_T<double> matcher) : base(field, matcher)
        {
        }
    }
}
