/*
 * Fixes ValuesFilter_T to ushort; a property matches when its ushort equals a listed value.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class UShortValuesFilter : ValuesFilter_T<ushort>
    {
        public UShortValuesFilter() : base()
        {
        }
        
        public UShortValuesFilter(string field, ValuesMatcher_T<ushort> matcher) : base(field, matcher)
        {
        }
    }
}
