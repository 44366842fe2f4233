/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSaBwSifInfo inline with no padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetSifInfoRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public sif.DevSaBwSifInfo Info;
    }
}
