/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSetBtPairParam from the bt
 * namespace, laid out with no padding.
 */
using ns.protocol.xdev.common.bt;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSetBlePairRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public DevSetBtPairParam Param;
    }
}
