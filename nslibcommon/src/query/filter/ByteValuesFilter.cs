/*
 * Fixes ValuesFilter_T to byte, so the value at Field must be a boxed byte.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class ByteValuesFilter : ValuesFilter_T<byte>
    {
        public ByteValuesFilter() : base()
        {
        }
        
        public ByteValuesFilter(string field, ValuesMatcher_T<byte> matcher) : base(field, matcher)
        {
        }
    }
}
