/*
 * Builds the battery estimate config request from samIntMs and samPts rather than from a ready
 * config struct. Encode writes them into Config, and ToBin serializes the result.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.bat;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetBatEQEstConfigReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwBatEqEstConfig Config;

        public static DevSaBwSetBatEQEstConfigReq Encode(byte seq, UInt16 samIntMs, UInt16 samPts)
        {
            DevSaBwSetBatEQEstConfigReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetBatEQEstCfgReq, typeof(DevSaBwSetBatEQEstConfigReq));
            req.Seq = seq;
            req.Config.SamIntMs = samIntMs;
            req.Config.SamPts = samPts;
            // The reserved bytes are set to zero because the caller has no way to pass them.
            req.Config.Rsv0 = 0;
            req.Config.Rsv1 = 0;
            return req;
        }

        public static byte[] ToBin(byte seq, UInt16 samIntMs, UInt16 samPts)
        {
            return Convertor.StructToBytes(Encode(seq, samIntMs, samPts));
        }
    }
}
