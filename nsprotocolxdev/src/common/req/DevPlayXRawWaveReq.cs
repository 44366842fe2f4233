/*
 * Builds the raw-wave play request: Encode puts the head, sequence, type, repeat count and wave
 * info into a struct, and ToBin serializes what Encode returns.
 */
using System;
using System.Runtime.InteropServices;
using ns.lib.common;
using ns.protocol.xdev.common.wave;

namespace ns.protocol.xdev.common.req
{
    /// <summary>
    /// Plays a raw wave: Type, the repeat count, then the 90-byte wave.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevPlayXRawWaveReq
    {
        public DevHead MsgHead;
        public byte Seq;
        public byte Type;
        public UInt32 RptTms;
        public DevXRawWaveInfo Info;

        public static DevPlayXRawWaveReq Encode(byte seq, byte type, UInt32 rptTms, DevXRawWaveInfo xRawWaveInfo)
        {
            DevPlayXRawWaveReq req;
            req.MsgHead = DevHead.Create((UInt16)MsgId.En.DevPlayXRawWaveReq, typeof(DevPlayXRawWaveReq));
            req.Seq = seq;
            req.Type = type;
            req.RptTms = rptTms;
            // The wave struct is copied, but its LvlArr and LvlTUNumArr arrays are still shared
            // with the caller, so changing them before serializing changes the frame.
            req.Info = xRawWaveInfo;
            return req;
        }

        public static byte[] ToBin(byte seq, byte type, UInt32 rptTms, DevXRawWaveInfo info)
        {
            return Convertor.StructToBytes(Encode(seq, type, rptTms, info));
        }
    }
}
