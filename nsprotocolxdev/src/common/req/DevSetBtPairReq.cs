/*
 * Builds a pairing-setup request under whatever message id the caller passes, storing the sequence
 * byte, the seconds pairing stays open and the device-asks-to-pair flag; Encode returns the struct
 * unserialized.
 */
using System;
using System.Runtime.InteropServices;
using ns.protocol.xdev.common.bt;

namespace ns.protocol.xdev.common.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSetBtPairReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSetBtPairParam Param;

        public static DevSetBtPairReq Encode(UInt16 msgId, byte seq, byte kptEnSec, byte devReqPair)
        {
            DevSetBtPairReq req;
            req.MsgHead = DevHead.Create(msgId, typeof(DevSetBtPairReq));
            req.Seq = seq;
            req.Param.OpenSec = kptEnSec;
            req.Param.DevReqPair = devReqPair;
            return req;
        }
    }
}
