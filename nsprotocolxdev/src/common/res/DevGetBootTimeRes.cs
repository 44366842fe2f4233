/*
 * A packed response: DevHead, byte Seq, signed Rslt, then the uint fields Sec and Us, ten bytes
 * after the head.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevGetBootTimeRes
    {
        public DevHead Head;
        public byte Seq;
        public sbyte Rslt;
        public uint Sec;
        public uint Us;
    }
}
