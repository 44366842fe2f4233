using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.sabw.req
{
    /// <summary>
    /// The masked id and token (zero-padded to 26), the flash-id summary A0 and the 8-byte
    /// flash-id xor A1Arr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetBindInfoV2Req
    {
        public DevHead MsgHead;
        public byte Seq;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
        public byte[] SecureKeyArr;
        public UInt32 A0;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] A1Arr;

        public static DevSaBwSetBindInfoV2Req Encode(byte seq, byte[] secureKeyArr, UInt32 a0, byte[] a1Arr)
        {
            DevSaBwSetBindInfoV2Req req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetBindInfoV2Req, typeof(DevSaBwSetBindInfoV2Req));
            req.Seq = seq;
            req.SecureKeyArr = new byte[26];
            Array.Copy(secureKeyArr, req.SecureKeyArr, Math.Min(secureKeyArr.Length, 26));
            req.A0 = a0;
            req.A1Arr = new byte[8];
            Array.Copy(a1Arr, req.A1Arr, Math.Min(a1Arr.Length, 8));
            return req;
        }

        public static byte[] ToBin(byte seq, byte[] secureKeyArr, UInt32 a0, byte[] a1Arr)
        {
            return Convertor.StructToBytes(Encode(seq, secureKeyArr, a0, a1Arr));
        }
    }
}
