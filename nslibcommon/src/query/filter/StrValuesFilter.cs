/*
 * Fixes ValuesFilter_T to string, so a property matches when its text compares equal to a listed
 * string.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class StrValuesFilter : ValuesFilter_T<string>
    {
        public StrValuesFilter() : base()
        {
        }
        
        public StrValuesFilter(string field, ValuesMatcher_T<string> matcher) : base(field, matcher)
        {
        }
    }
}
