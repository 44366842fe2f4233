/*
 * Fixes ValuesFilter_T to decimal; a property matches when its decimal compares equal to a listed
 * value.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class DecimalValuesFilter : ValuesFilter_T<decimal>
    {
        public DecimalValuesFilter() : base()
        {
        }
        
        public DecimalValuesFilter(string field, ValuesMatcher_T<decimal> matcher) : base(field, matcher)
        {
        }
    }
}
