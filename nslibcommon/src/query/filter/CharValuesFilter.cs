/*
 * Fixes ValuesFilter_T to char, so a property matches when its char equals a listed one.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class CharValuesFilter : ValuesFilter_T<char>
    {
        public CharValuesFilter() : base()
        {
        }
        
        public CharValuesFilter(string field, ValuesMatcher_T<char> matcher) : base(field, matcher)
        {
        }
    }
}
