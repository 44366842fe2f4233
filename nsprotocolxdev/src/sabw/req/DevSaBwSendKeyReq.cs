/*
 * Builds a key request: Encode places the sequence byte, the key code and its parameter after the
 * head, and ToBin serializes the result.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.sabw.req
{
    /// <summary>
    /// Key is a DevSaBwAppKeyDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSendKeyReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public byte Key;
        public byte Param;

        public static DevSaBwSendKeyReq Encode(byte seq, byte key, byte param)
        {
            DevSaBwSendKeyReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SendKeyReq, typeof(DevSaBwSendKeyReq));
            req.Seq = seq;
            req.Key = key;
            // Key and Param are stored without checks, so any byte value is sent.
            req.Param = param;
            return req;
        }

        public static byte[] ToBin(byte seq, byte key, byte param)
        {
            return Convertor.StructToBytes(Encode(seq, key, param));
        }
    }
}
