/*
 * Fixes ValuesFilter_T to short, so the value at Field must be a boxed short.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class ShortValuesFilter : ValuesFilter_T<short>
    {
        public ShortValuesFilter() : base()
        {
        }
        
        public ShortValuesFilter(string field, ValuesMatcher_T<short> matcher) : base(field, matcher)
        {
        }
    }
}
