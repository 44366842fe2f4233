/*
 * A packed response: DevHead, Seq, signed Rslt, a 16-byte IdArr and four reserved bytes, totalling
 * 22 bytes after the head.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetFlashIdRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst =16)]
        public byte[] IdArr;
        public byte Rsv0;
        public byte Rsv1;
        public byte Rsv2;
        public byte Rsv3;
    }
}
