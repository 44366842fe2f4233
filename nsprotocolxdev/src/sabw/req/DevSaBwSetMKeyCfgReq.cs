/*
 * Builds the request that writes the MKey config: Encode places the sequence byte and the config
 * after the head, and ToBin serializes it.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.mkey;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetMKeyCfgReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwMKeyCfg Cfg;

        public static DevSaBwSetMKeyCfgReq Encode(byte seq, DevSaBwMKeyCfg cfg)
        {
            DevSaBwSetMKeyCfgReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetMKeyCfgReq, typeof(DevSaBwSetMKeyCfgReq));
            req.Seq = seq;
            // DevSaBwMKeyCfg.GetDefault gives a disabled, lock-mode starting point, and En can be
            // set through DevSaBwMKeyFlg.SetEn.
            req.Cfg = cfg;
            return req;
        }

        public static byte[] ToBin(byte seq, DevSaBwMKeyCfg cfg)
        {
            return Convertor.StructToBytes(Encode(seq, cfg));
        }
    }
}
