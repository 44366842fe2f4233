/*
 * Builds the bind request: Encode sets the head and sequence, then copies the caller's masked key
 * into a new 26-byte array, and ToBin serializes the struct.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.sabw.req
{
    /// <summary>
    /// The masked id and token, at most 26 bytes, zero-padded to 26.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetBindInfoReq
    {
        public DevHead MsgHead;
        public byte Seq;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
        public byte[] EnSecureKey;

        public static DevSaBwSetBindInfoReq Encode(byte seq, byte[] enSecureKey)
        {
            DevSaBwSetBindInfoReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetBindInfoReq, typeof(DevSaBwSetBindInfoReq));
            req.Seq = seq;
            req.EnSecureKey = new byte[26];
            // Copying at most 26 bytes keeps the array at its SizeConst length: a 20-byte key
            // leaves 6 zeros, and a null key throws on Length.
            Array.Copy(enSecureKey, req.EnSecureKey, Math.Min(enSecureKey.Length, 26));
            return req;
        }

        public static byte[] ToBin(byte seq, byte[] enSecureKey)
        {
            return Convertor.StructToBytes(Encode(seq, enSecureKey));
        }
    }
}
