/*
 * Builds the SetSensLockCfgReq message: Encode fills the header from that message id and this
 * struct's type, then the sequence number and the caller's DevSaBwSensLockCfg, whose Flg bits
 * DevSaBwSensLockFlg sets.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.sens;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetSensLockCfgReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwSensLockCfg Cfg;

        public static DevSaBwSetSensLockCfgReq Encode(byte seq, DevSaBwSensLockCfg cfg)
        {
            DevSaBwSetSensLockCfgReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetSensLockCfgReq, typeof(DevSaBwSetSensLockCfgReq));
            req.Seq = seq;
            req.Cfg = cfg;
            return req;
        }
    }
}
