/*
 * Builds a request that carries a sequence byte and a single parameter byte under any message id
 * the caller gives. Encode fills the struct in field order and ToBin serializes the struct Encode
 * returns.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.common.req
{
    /// <summary>
    /// Seq and one byte parameter after the head.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevU8SeqU8ParamReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public byte Param;

        public static DevU8SeqU8ParamReq Encode(UInt16 msgId, byte seq, byte param)
        {
            DevU8SeqU8ParamReq req;
            req.MsgHead = DevHead.Create(msgId, typeof(DevU8SeqU8ParamReq));
            req.Seq = seq;
            req.Param = param;
            return req;
        }

        public static byte[] ToBin(UInt16 msgId, byte seq, byte param)
        {
            return Convertor.StructToBytes(Encode(msgId, seq, param));
        }
    }
}
