/*
 * Builds the SetSLCtrlCfgReq message: Encode sets the header from that message id and this
 * struct's type, then the caller's sequence number and the openMs value with both reserved bytes
 * zero, and ToBin turns the packed struct into bytes.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetSLCtrlCfgReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwSLCtrlConfig Cfg;

        public static DevSaBwSetSLCtrlCfgReq Encode(byte seq, UInt16 openMs)
        {
            DevSaBwSetSLCtrlCfgReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetSLCtrlCfgReq, typeof(DevSaBwSetSLCtrlCfgReq));
            req.Seq = seq;
            req.Cfg.OpenMs = openMs;
            req.Cfg.Rsv0 = 0;
            req.Cfg.Rsv1 = 0;
            return req;
        }

        public static byte[] ToBin(byte seq, UInt16 openMs)
        {
            return Convertor.StructToBytes(Encode(seq, openMs));
        }
    }
}
