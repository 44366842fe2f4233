/*
 * Fixes ValuesFilter_T to float, so the value at Field must be a boxed float.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class FloatValuesFilter : ValuesFilter_T<float>
    {
        public FloatValuesFilter() : base()
        {
        }
        
        public FloatValuesFilter(string field, ValuesMatcher_T<float> matcher) : base(field, matcher)
        {
        }
    }
}
