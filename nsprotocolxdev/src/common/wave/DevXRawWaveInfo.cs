using System;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.wave
{
    /// <summary>
    /// 95 bytes: LvlArr holds the high/low bits of 80 levels and LvlTUNumArr their 80 time-unit counts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevXRawWaveInfo
    {
        public byte LvlNum;
        public UInt32 TUInUs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] LvlArr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public byte[] LvlTUNumArr;
    }
}
