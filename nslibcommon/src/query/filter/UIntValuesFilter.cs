/*
 * Fixes ValuesFilter_T to uint, so the value at Field must be a boxed uint.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class UIntValuesFilter : ValuesFilter_T<uint>
    {
        public UIntValuesFilter() : base()
        {
        }
        
        public UIntValuesFilter(string field, ValuesMatcher_T<uint> matcher) : base(field, matcher)
        {
        }
    }
}
