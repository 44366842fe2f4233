/*
 * Fixes LineFilter_T to ushort, so the value at Field must be a boxed ushort.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class UShortLineFilter : LineFilter_T<ushort>
    {
        public UShortLineFilter() : base()
        {
        }
        
        public UShortLineFilter(string field, LineMatcher_T<ushort> matcher) : base(field, matcher)
        {
        }
    }
}
