/*
 * Fixes ValuesFilter_T to double; a property matches when its double compares equal to a listed
 * value.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class DoubleValuesFilter : ValuesFilter_T<double>
    {
        public DoubleValuesFilter() : base()
        {
        }
        
        public DoubleValuesFilter(string field, ValuesMatcher_T<double> matcher) : base(field, matcher)
        {
        }
    }
}
