/*
 * A packed response: Head, byte Seq, signed Rslt, then a six-byte DevLockEmotorCdnInfo inline with
 * no padding.
 */
using ns.protocol.xdev.sabw.emotor;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetLockEmotorCdnRes
    {
        public DevHead Head;
        public byte Seq;
        public sbyte Rslt;
        public DevLockEmotorCdnInfo Cdn;
    }
}
