/*
 * Fixes LineFilter_T to char; values compare by char code through CompareTo against the threshold.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class CharLineFilter : LineFilter_T<char>
    {
        public CharLineFilter() : base()
        {
        }
        
        public CharLineFilter(string field, LineMatcher_T<char> matcher) : base(field, matcher)
        {
        }
    }
}
