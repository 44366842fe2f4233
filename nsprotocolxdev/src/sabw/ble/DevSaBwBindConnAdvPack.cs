/*
 * A packed 16-byte layout: Ver, ushort PackFlag and Model, SwVer, an inline 8-byte IdArr, then two
 * reserved bytes at the end.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.ble
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwBindConnAdvPack
    {
        public byte Ver;
        public ushort PackFlag;
        public ushort Model;
        public byte SwVer;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] IdArr;
        public byte Rsv0;
        public byte Rsv1;
    }
}
