/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevLocation placed directly after with
 * no padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevGetLocRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public DevLocation Loc;
    }
}
