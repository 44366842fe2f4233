/*
 * Packs single-bit switches and two multi-bit action fields into the 16-bit Flg word. Every setter
 * and getter passes a start position from DevSaBwSens3FlgDef and a width to SetBits or GetBits, so
 * one mask routine serves every field. Setters return the new word, and the caller stores it back.
 */
using System;

namespace ns.protocol.xdev.sabw.sens3
{
    /// <summary>
    /// Reads and sets the DevSaBwSens3FlgDef fields of DevSaBwSens3Cfg.Flg: CloseAct is the 4 bits
    /// from CloseAct0, AwayAct the 3 bits from AwayAct0.
    /// </summary>
    public static class DevSaBwSens3Flg
    {
        public static UInt16 SetChkWhl(UInt16 flg, bool on) { return SetBits(flg, (int)DevSaBwSens3FlgDef.ChkWhl, 1, on ? 1 : 0); }
        public static UInt16 SetNotChkVbrt(UInt16 flg, bool on) { return SetBits(flg, (int)DevSaBwSens3FlgDef.NotChkVbrt, 1, on ? 1 : 0); }
        public static UInt16 SetDisarmNoSense(UInt16 flg, bool on) { return SetBits(flg, (int)DevSaBwSens3FlgDef.DisarmNoSense, 1, on ? 1 : 0); }
        public static UInt16 SetCloseAct(UInt16 flg, byte act) { return SetBits(flg, (int)DevSaBwSens3FlgDef.CloseAct0, 4, act); }
        public static UInt16 SetAwayAct(UInt16 flg, byte act) { return SetBits(flg, (int)DevSaBwSens3FlgDef.AwayAct0, 3, act); }

        public static bool GetChkWhl(UInt16 flg) { return GetBits(flg, (int)DevSaBwSens3FlgDef.ChkWhl, 1) != 0; }
        public static bool GetNotChkVbrt(UInt16 flg) { return GetBits(flg, (int)DevSaBwSens3FlgDef.NotChkVbrt, 1) != 0; }
        public static bool GetDisarmNoSense(UInt16 flg) { return GetBits(flg, (int)DevSaBwSens3FlgDef.DisarmNoSense, 1) != 0; }
        public static byte GetCloseAct(UInt16 flg) { return GetBits(flg, (int)DevSaBwSens3FlgDef.CloseAct0, 4); }
        public static byte GetAwayAct(UInt16 flg) { return GetBits(flg, (int)DevSaBwSens3FlgDef.AwayAct0, 3); }

        static UInt16 SetBits(UInt16 flg, int pos, int width, int value)
        {
            // Width w at position p gives w ones shifted up: width 3 at position 5 is 0x00E0.
            int mask = ((1 << width) - 1) << pos;
            // The field is cleared first and the shifted value is then masked in, so a too-large
            // act keeps only its low bits: 9 in a 3-bit field stores 1, and neighbouring fields
            // stay intact.
            return (UInt16)((flg & ~mask) | ((value << pos) & mask));
        }

        static byte GetBits(UInt16 flg, int pos, int width)
        {
            return (byte)((flg >> pos) & ((1 << width) - 1));
        }
    }
}
