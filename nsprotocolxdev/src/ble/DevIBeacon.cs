using System.Runtime.InteropServices;

namespace ns.protocol.xdev.ble
{
    /// <summary>
    /// An iBeacon AD structure with its length and type bytes: 27 bytes; IdArr holds exactly 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevIBeacon
    {
        public byte Len;
        public byte Type;
        public ushort CompanyId;
        public byte BeaconType;
        public byte LeftDataLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] IdArr;
        public ushort Major;
        public ushort Minor;
        public sbyte Tx;
    }
}
