/*
 * Builds the request that writes the NFC config: Encode puts the sequence byte and DevSaBwNfcCfg
 * after the head, and ToBin serializes the returned struct.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.sabw.nfc;

namespace ns.protocol.xdev.sabw.req
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSetNfcCfgReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public DevSaBwNfcCfg Cfg;

        public static DevSaBwSetNfcCfgReq Encode(byte seq, DevSaBwNfcCfg cfg)
        {
            DevSaBwSetNfcCfgReq req;
            req.MsgHead = DevHead.Create((UInt16)DevSaBwMsgId.SetNfcCfgReq, typeof(DevSaBwSetNfcCfgReq));
            req.Seq = seq;
            // The config, including OffToWorkState, goes out as given with no range check.
            req.Cfg = cfg;
            return req;
        }

        public static byte[] ToBin(byte seq, DevSaBwNfcCfg cfg)
        {
            return Convertor.StructToBytes(Encode(seq, cfg));
        }
    }
}
