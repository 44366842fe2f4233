/*
 * Builds the fast-login frame: ToBin fills in a head for DevFastLoginReq, the caller's sequence
 * byte and a new 10-byte key array, then serializes the struct.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.common.req
{
    /// <summary>
    /// Fast login: 8 key bytes (GUID xor token) masked to 10.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevFastLoginReq
    {
        public DevHead MsgHead;
        public byte Seq;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] EnSecureKey;

        public static byte[] ToBin(byte seq, byte[] enSecureKey)
        {
            DevFastLoginReq req;
            req.MsgHead = DevHead.Create((UInt16)MsgId.En.DevFastLoginReq, typeof(DevFastLoginReq));
            req.Seq = seq;
            req.EnSecureKey = new byte[10];
            // An 8-byte key fills 8 bytes and leaves 2 zeros at the end, any bytes past 10 are
            // dropped, and a null key throws on Length.
            Array.Copy(enSecureKey, req.EnSecureKey, Math.Min(enSecureKey.Length, 10));
            return Convertor.StructToBytes(req);
        }
    }
}
