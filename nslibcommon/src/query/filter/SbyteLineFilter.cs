/*
 * Fixes LineFilter_T to sbyte, so the value at Field must be a boxed sbyte.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class SbyteLineFilter : LineFilter_T<sbyte>
    {
        public SbyteLineFilter() : base()
        {
        }
        
        public SbyteLineFilter(string field, LineMatcher_T<sbyte> matcher) : base(field, matcher)
        {
        }
    }
}
