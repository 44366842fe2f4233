/*
 * Fixes ValuesFilter_T to ulong, so the value at Field must be a boxed ulong.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class ULongValuesFilter : ValuesFilter_T<ulong>
    {
        public ULongValuesFilter() : base()
        {
        }
        
        public ULongValuesFilter(string field, ValuesMatcher_T<ulong> matcher) : base(field, matcher)
        {
        }
    }
}
