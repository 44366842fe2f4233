using System;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.wave
{
    /// <summary>
    /// 90 bytes: LvlArr holds exactly 5 levels and LvlTUNumArr exactly 80 time-unit counts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevXRawWaveInfo
    {
        public byte LvlNum;
        public UInt32 TUInUs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] LvlArr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public byte[] LvlTUNumArr;
    }
}
