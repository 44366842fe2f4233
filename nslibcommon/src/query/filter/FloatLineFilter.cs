/*
 * Fixes LineFilter_T to float, so the value at Field must be a boxed float.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class FloatLineFilter : LineFilter_T<float>
    {
        public FloatLineFilter() : base()
        {
        }
        
        public FloatLineFilter(string field, LineMatcher_T<float> matcher) : base(field, matcher)
        {
        }
    }
}
