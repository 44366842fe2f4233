/*
 * Fixes ValuesFilter_T to int, so the value at Field must be a boxed int.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class IntValuesFilter : ValuesFilter_T<int>
    {
        public IntValuesFilter() : base()
        {
        }
        
        public IntValuesFilter(string field, ValuesMatcher_T<int> matcher) : base(field, matcher)
        {
        }
    }
}
