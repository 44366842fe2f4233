/*
 * A packed six-byte record: First, Last, CurrCdn and DftCdn as single bytes, then two reserved
 * bytes.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.emotor
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevLockEmotorCdnInfo
    {
        public byte First;
        public byte Last;
        public byte CurrCdn;
        public byte DftCdn;
        public byte Rsv0;
        public byte Rsv1;
    }
}
