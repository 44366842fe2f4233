/*
 * Fixes ValuesFilter_T to sbyte, so the value at Field must be a boxed sbyte.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class SbyteValuesFilter : ValuesFilter_T<sbyte>
    {
        public SbyteValuesFilter() : base()
        {
        }
        
        public SbyteValuesFilter(string field, ValuesMatcher_T<sbyte> matcher) : base(field, matcher)
        {
        }
    }
}
