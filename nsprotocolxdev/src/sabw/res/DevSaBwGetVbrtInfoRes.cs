/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSaBwVbrtInfo inline with no
 * padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetVbrtInfoRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public vbrt.DevSaBwVbrtInfo Info;
    }
}
