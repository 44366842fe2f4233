/*
 * A packed four-byte note: a ushort Fre followed by a ushort ElpMs.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.play
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwNote
    {
        public ushort Fre;
        public ushort ElpMs;
    }
}
