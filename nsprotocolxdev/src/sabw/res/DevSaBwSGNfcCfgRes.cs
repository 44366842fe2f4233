/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSaBwNfcCfg from the nfc namespace,
 * inline.
 */
using ns.protocol.xdev.sabw.nfc;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSGNfcCfgRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public DevSaBwNfcCfg Cfg;
    }
}
