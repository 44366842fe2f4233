/*
 * Builds the request that writes the OSK config: Encode sets the head, sequence and DevSaBwOSKCfg,
 * and ToBin serializes the struct Encode returns.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.osk;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetOSKCfgReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwOSKCfg Cfg;

        public static DevSaBwSetOSKCfgReq Encode(byte seq, DevSaBwOSKCfg cfg)
        {
            DevSaBwSetOSKCfgReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetOSKCfgReq, typeof(DevSaBwSetOSKCfgReq));
            req.Seq = seq;
            // The config is stored as given, and nothing here checks its fields.
            req.Cfg = cfg;
            return req;
        }

        public static byte[] ToBin(byte seq, DevSaBwOSKCfg cfg)
        {
            return Convertor.StructToBytes(Encode(seq, cfg));
        }
    }
}
