/*
 * Builds the second bind request, which adds flash-id data to the masked key. Encode sets the head
 * and sequence, copies the key into a new 26-byte array, stores FIdSummary and copies the xor
 * bytes into a new 8-byte array; ToBin then serializes the result.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.sabw.req
{
    /// <summary>
    /// The masked id and token (zero-padded to 26), the flash-id summary FIdSummary and the 8-byte
    /// flash-id xor FIdXorArr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetBindInfoV2Req
    {
        public DevHead MsgHead;
        public byte Seq;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
        public byte[] SecureKeyArr;
        public UInt32 FIdSummary;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] FIdXorArr;

        public static DevSaBwSetBindInfoV2Req Encode(byte seq, byte[] secureKeyArr, UInt32 fIdSummary, byte[] fIdXorArr)
        {
            DevSaBwSetBindInfoV2Req req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetBindInfoV2Req, typeof(DevSaBwSetBindInfoV2Req));
            req.Seq = seq;
            req.SecureKeyArr = new byte[26];
            // A 24-byte key leaves 2 zero bytes, and anything past 26 is dropped.
            Array.Copy(secureKeyArr, req.SecureKeyArr, Math.Min(secureKeyArr.Length, 26));
            req.FIdSummary = fIdSummary;
            req.FIdXorArr = new byte[8];
            // The same rule applies with 8 bytes: a 6-byte xor array gives 2 zero bytes, and
            // either array being null throws on Length.
            Array.Copy(fIdXorArr, req.FIdXorArr, Math.Min(fIdXorArr.Length, 8));
            return req;
        }

        public static byte[] ToBin(byte seq, byte[] secureKeyArr, UInt32 fIdSummary, byte[] fIdXorArr)
        {
            return Convertor.StructToBytes(Encode(seq, secureKeyArr, fIdSummary, fIdXorArr));
        }
    }
}
