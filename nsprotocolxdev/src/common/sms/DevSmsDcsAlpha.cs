/*
 * A byte-based enum naming values 0 to 2: AlphaDefault, Alpha8BitData and AlphaUCS2.
 */
namespace ns.protocol.xdev.common.sms
{
    public enum DevSmsDcsAlpha : byte
    {
        AlphaDefault=0,
        Alpha8BitData=1,
        AlphaUCS2=2,
    };
}
