/*
 * A packed response in which a signed Index sits between Seq and Rslt, followed by an int ErrCode
 * and a 64-byte DataArr, for 71 bytes after the head.
 */
using System;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetBleRemoteDBXInfoRes
    {
        public DevHead Head;
        public byte Seq;
        public sbyte Index;
        public sbyte Rslt;
        public int ErrCode;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] DataArr;
    }
}
