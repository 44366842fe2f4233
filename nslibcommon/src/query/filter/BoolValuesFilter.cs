/*
 * Fixes ValuesFilter_T to bool, so a property matches only when its bool equals a listed value.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class BoolValuesFilter : ValuesFilter_T<bool>
    {
        public BoolValuesFilter() : base()
        {
        }
        
        public BoolValuesFilter(string field, ValuesMatcher_T<bool> matcher) : base(field, matcher)
        {
        }
    }
}
