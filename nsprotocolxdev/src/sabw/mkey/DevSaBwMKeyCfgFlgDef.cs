/*
 * A byte enum with a single member, En, whose value is 7.
 */
namespace ns.protocol.xdev.sabw.mkey
{
    public enum DevSaBwMKeyCfgFlgDef : byte
    {
        En=7
    }
}
