/*
 * A packed response: Head, byte Seq, signed Rslt, then the ten-byte DevSaBwWorkStateToneVol
 * inline.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSGWorkStateToneVolRes
    {
        public DevHead Head;
        public byte Seq;
        public sbyte Rslt;
        public DevSaBwWorkStateToneVol Vol;
    }
}
