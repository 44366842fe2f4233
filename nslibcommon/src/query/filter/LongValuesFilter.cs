/*
 * Fixes ValuesFilter_T to long, so the value at Field must be a boxed long.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class LongValuesFilter : ValuesFilter_T<long>
    {
        public LongValuesFilter() : base()
        {
        }
        
        public LongValuesFilter(string field, ValuesMatcher_T<long> matcher) : base(field, matcher)
        {
        }
    }
}
