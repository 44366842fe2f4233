/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSaBwWhlMvInfo from the whlmv
 * namespace, inline with no padding.
 */
using ns.protocol.xdev.sabw.whlmv;
using System.Runtime;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetWhlMvInfoRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public DevSaBwWhlMvInfo Info;
    }
}
