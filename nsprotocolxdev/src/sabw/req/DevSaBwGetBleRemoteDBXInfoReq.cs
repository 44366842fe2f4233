/*
 * Builds the request for remote slot info: Encode fills in the head, sequence and slot index, and
 * ToBin serializes the result.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.sabw.req
{
    /// <summary>
    /// Index -1 asks for every slot, 0 to 9 for one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetBleRemoteDBXInfoReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Index;

        public static DevSaBwGetBleRemoteDBXInfoReq Encode(byte seq, sbyte index)
        {
            DevSaBwGetBleRemoteDBXInfoReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.GetBleRemoteDBXInfoReq, typeof(DevSaBwGetBleRemoteDBXInfoReq));
            req.Seq = seq;
            // Index is passed through with no check, so values outside -1 to 9 reach the device as
            // they are; the sbyte type is what lets -1 be sent.
            req.Index = index;
            return req;
        }

        public static byte[] ToBin(byte seq, sbyte index)
        {
            return Convertor.StructToBytes(Encode(seq, index));
        }
    }
}
