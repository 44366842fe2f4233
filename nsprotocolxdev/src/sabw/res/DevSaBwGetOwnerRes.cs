/*
 * A packed response: DevHead, byte Seq, signed Rslt, then an eight-byte DevSaBwOwnerInfo inline.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetOwnerRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public DevSaBwOwnerInfo Info;
    }
}
