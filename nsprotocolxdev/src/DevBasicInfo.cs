using System.Runtime.InteropServices;

namespace ns.protocol.xdev
{
    /// <summary>
    /// 22 bytes: masked it fills the 24-byte EnBasicInfoArr of DevGetDevBasicInfoRes. Id must
    /// hold exactly 16 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevBasicInfo
    {
        public ushort Model;
        public byte SwVer;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Id;
        public byte Rsv0;
        public byte Rsv1;
        public byte Rsv2;

        public static int GetByteLength()
        {
            return Marshal.SizeOf(typeof(DevBasicInfo));
        }
    }
}
