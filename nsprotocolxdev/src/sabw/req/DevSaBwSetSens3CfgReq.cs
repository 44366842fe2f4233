/*
 * Builds the SetSens3CfgReq message: Encode puts a header with that message id and this struct's
 * type ahead of the caller's sequence number and DevSaBwSens3Cfg, laid out packed with no padding.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.sens3;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetSens3CfgReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwSens3Cfg Cfg;

        public static DevSaBwSetSens3CfgReq Encode(byte seq, DevSaBwSens3Cfg cfg)
        {
            DevSaBwSetSens3CfgReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetSens3CfgReq, typeof(DevSaBwSetSens3CfgReq));
            req.Seq = seq;
            req.Cfg = cfg;
            return req;
        }
    }
}
