/*
 * Builds the normal-login frame the same way as the fast one, but with the DevNormalLoginReq id
 * and a 26-byte key field, then serializes it.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.common.req
{
    /// <summary>
    /// Normal login: the masked GUID and token, 24 bytes masked to 26.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevLoginReq
    {
        public DevHead MsgHead;
        public byte Seq;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 26)]
        public byte[] EnSecureKey;

        public static byte[] ToBin(byte seq, byte[] enSecureKey)
        {
            DevLoginReq req;
            req.MsgHead = DevHead.Create((UInt16)MsgId.En.DevNormalLoginReq, typeof(DevLoginReq));
            req.Seq = seq;
            req.EnSecureKey = new byte[26];
            // A 24-byte key is followed by 2 zero bytes, and a key longer than 26 is cut to 26.
            Array.Copy(enSecureKey, req.EnSecureKey, Math.Min(enSecureKey.Length, 26));
            return Convertor.StructToBytes(req);
        }
    }
}
