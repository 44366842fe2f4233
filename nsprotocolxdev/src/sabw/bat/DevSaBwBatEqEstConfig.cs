/*
 * A packed six-byte config: ushort SamIntMs and SamPts, followed by two reserved bytes.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.bat
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwBatEqEstConfig
    {
        public ushort SamIntMs;
        public ushort SamPts;
        public byte Rsv0;
        public byte Rsv1;
    }
}
