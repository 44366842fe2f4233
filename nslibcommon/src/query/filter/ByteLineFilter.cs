/*
 * Fixes LineFilter_T to byte, so the value at Field must be a boxed byte.
 */
using ns.lib.common.query.matcher;

namespace ns.lib.common.query.filter
{
    public class ByteLineFilter : LineFilter_T<byte>
    {
        public ByteLineFilter() : base()
        {
        }
        
        public ByteLineFilter(string field, LineMatcher_T<byte> matcher) : base(field, matcher)
        {
        }
    }
}
