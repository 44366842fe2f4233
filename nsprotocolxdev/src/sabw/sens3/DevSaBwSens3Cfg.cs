/*
 * Packed sensing config that DevSaBwSetSens3CfgReq carries. The two static helpers write and read
 * the low nibble of Combine1 without touching its high nibble.
 */
using System;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.sens3
{
    /// <summary>
    /// 14 bytes. Flg holds DevSaBwSens3FlgDef bits; Combine1 keeps the exit-OKS send count in its
    /// low nibble.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSens3Cfg
    {
        public UInt16 Flg;
        public byte VbrtLvl;
        public byte WhlLvl;
        public byte ChkStopTmoSec;
        public DevSaBwSens3AvgTailRssiFlt StartFlt;
        public DevSaBwSens3AvgTailRssiFlt StopFlt;
        public byte Combine1;
        public byte Discard;
        public byte Rsv;

        public static byte ComposeExitOksSndCnt(byte combine1, byte exitOksSndCnt)
        {
            // A count above 15 keeps only its low 4 bits: combine1 0xA3 with count 0x17 gives
            // 0xA7.
            return (byte)((combine1 & 0xF0) | (exitOksSndCnt & 0x0F));
        }

        public static void DecomposeExitOksSndCnd(byte combine1, ref byte exitOksSndCnt)
        {
            exitOksSndCnt = (byte)(combine1 & 0x0F);
        }
    }
}
