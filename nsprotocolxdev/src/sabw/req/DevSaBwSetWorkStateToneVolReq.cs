/*
 * Builds the SetWorkStateToneVolReq message: Encode sets the header from message id
 * SetWorkStateVolReq and this struct's type, then the sequence number and the caller's
 * DevSaBwWorkStateToneVol, and ToBin converts the packed struct into bytes through
 * Convertor.StructToBytes.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetWorkStateToneVolReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwWorkStateToneVol Vol;

        public static DevSaBwSetWorkStateToneVolReq Encode(byte seq, DevSaBwWorkStateToneVol vol)
        {
            DevSaBwSetWorkStateToneVolReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetWorkStateVolReq, typeof(DevSaBwSetWorkStateToneVolReq));
            req.Seq = seq;
            req.Vol = vol;
            return req;
        }

        public static byte[] ToBin(byte seq, DevSaBwWorkStateToneVol vol)
        {
            return Convertor.StructToBytes(Encode(seq, vol));
        }
    }
}
