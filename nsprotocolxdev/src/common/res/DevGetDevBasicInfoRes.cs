/*
 * A packed response: DevHead, Seq, signed Rslt, then EnBasicInfoArr marshaled as a fixed 24-byte
 * inline block, giving 26 bytes after the head.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevGetDevBasicInfoRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] EnBasicInfoArr;
    }
}
