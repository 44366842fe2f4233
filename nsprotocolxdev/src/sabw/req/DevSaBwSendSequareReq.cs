/*
 * Builds the request that sends sequare info under the SendSequareFromEMotorLockReq id: Encode
 * sets the head, sequence and info, and ToBin serializes the struct Encode returns.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.wave;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSendSequareReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwSequareInfo Info;

        public static DevSaBwSendSequareReq Encode(byte seq, DevSaBwSequareInfo info)
        {
            DevSaBwSendSequareReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SendSequareFromEMotorLockReq, typeof(DevSaBwSendSequareReq));
            req.Seq = seq;
            // Info is stored as given, with no checks on its contents.
            req.Info = info;
            return req;
        }

        public static byte[] ToBin(byte seq, DevSaBwSequareInfo info)
        {
            return Convertor.StructToBytes(Encode(seq, info));
        }
    }
}
