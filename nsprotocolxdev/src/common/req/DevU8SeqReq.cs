/*
 * Builds the smallest request, a head plus one sequence byte, under any message id the caller
 * picks, such as (UInt16)MsgId.En.DevResetReq. Encode returns the struct and ToBin serializes it.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.common.req
{
    /// <summary>
    /// A request that carries only its Seq after the head.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevU8SeqReq
    {
        public DevHead MsgHead;
        public byte Seq;

        public static DevU8SeqReq Encode(UInt16 msgId, byte seq)
        {
            DevU8SeqReq req;
            req.MsgHead = DevHead.Create(msgId, typeof(DevU8SeqReq));
            req.Seq = seq;
            return req;
        }

        public static byte[] ToBin(UInt16 msgId, byte seq)
        {
            return Convertor.StructToBytes(Encode(msgId, seq));
        }
    }
}
