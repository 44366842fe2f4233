/*
 * Fixes LineFilter_T to bool, so a matched property must hold a boxed bool.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class BoolLineFilter : LineFilter_T<bool>
    {
        public BoolLineFilter() : base()
        {
        }
        
        public BoolLineFilter(string field, LineMatcher_T<bool> matcher) : base(field, matcher)
        {
        }
    }
}
