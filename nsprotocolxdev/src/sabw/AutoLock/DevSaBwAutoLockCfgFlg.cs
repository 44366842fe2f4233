/*
 * Each helper tests or changes one bit of a flag byte, using the enum member's value as the bit
 * index. The setters return a new byte, so the caller must store the result back into Flg.
 */
namespace ns.protocol.xdev.sabw.AutoLock
{
    /// <summary>
    /// Reads and sets the DevSaBwAutoLockCfgFlgDef bits of DevSaBwAutoLockCfg.Flg.
    /// </summary>
    public static class DevSaBwAutoLockCfgFlg
    {
        public static bool GetOksEn(byte flg) { return Get(flg, DevSaBwAutoLockCfgFlgDef.OksEn); }
        public static bool GetDisarmEn(byte flg) { return Get(flg, DevSaBwAutoLockCfgFlgDef.DisarmEn); }

        public static byte SetOksEn(byte flg, bool en) { return Set(flg, DevSaBwAutoLockCfgFlgDef.OksEn, en); }
        public static byte SetDisarmEn(byte flg, bool en) { return Set(flg, DevSaBwAutoLockCfgFlgDef.DisarmEn, en); }
        public static byte SetNoBleClnt(byte flg, bool en) { return Set(flg, DevSaBwAutoLockCfgFlgDef.NoBleCnt, en); }

        static bool Get(byte flg, DevSaBwAutoLockCfgFlgDef bit)
        {
            return (flg & (1 << (int)bit)) != 0;
        }

        static byte Set(byte flg, DevSaBwAutoLockCfgFlgDef bit, bool en)
        {
            // With bit index 2 the mask is 4: setting it on flg 0x01 gives 0x05, and clearing it
            // on 0x05 gives 0x01 again.
            return en ? (byte)(flg | (1 << (int)bit)) : (byte)(flg & ~(1 << (int)bit));
        }
    }
}
