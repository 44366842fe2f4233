/*
 * Fixes LineFilter_T to string, so values are ordered by string.CompareTo against the threshold.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class StrLineFilter : LineFilter_T<string>
    {
        public StrLineFilter() : base()
        {
        }
        
        public StrLineFilter(string field, LineMatcher_T<string> matcher) : base(field, matcher)
        {
        }
    }
}
