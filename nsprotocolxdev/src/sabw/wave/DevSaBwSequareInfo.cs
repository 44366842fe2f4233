/*
 * A packed 21-byte timing record: ushort PulseNum, then byte levels interleaved with uint Us
 * fields, so WarmUpUs starts at offset 3 and CleanUpUs at offset 17.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.wave
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSequareInfo
    {
        public ushort PulseNum;

        public byte WarmUpLvl;
        public uint WarmUpUs;
        public byte PulsePreHalfLvl;
        public uint PulsePreHalfUs;
        public uint PulseLastHalfUs;
        public byte CleanUpLvl;
        public uint CleanUpUs;
    }
}
