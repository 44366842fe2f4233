/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSaBwMKeyCfg inline with no padding.
 */
using ns.protocol.xdev.sabw.mkey;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetMKeyCfgRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public DevSaBwMKeyCfg Cfg;
    }
}
