/*
 * Builds the request that writes the auto-lock config: Encode puts the sequence byte and the whole
 * DevSaBwAutoLockCfg after the head, and ToBin serializes it.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.AutoLock;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetAutoLockCfgReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwAutoLockCfg Cfg;

        public static DevSaBwSetAutoLockCfgReq Encode(byte seq, DevSaBwAutoLockCfg cfg)
        {
            DevSaBwSetAutoLockCfgReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetAutoLockCfgReq, typeof(DevSaBwSetAutoLockCfgReq));
            req.Seq = seq;
            // Build Flg with the DevSaBwAutoLockCfgFlg setters first, because the config is sent
            // exactly as given.
            req.Cfg = cfg;
            return req;
        }

        public static byte[] ToBin(byte seq, DevSaBwAutoLockCfg cfg)
        {
            return Convertor.StructToBytes(Encode(seq, cfg));
        }
    }
}
