/*
 * Each setter returns the flag byte with one bit changed, and the caller stores it back.
 */
namespace ns.protocol.xdev.sabw.sens
{
    /// <summary>
    /// Sets the SensLockStopCdnFlg bits of DevSaBwSensLockCfg.Flg.
    /// </summary>
    public static class DevSaBwSensLockFlg
    {
        public static byte SetVbrtInact(byte flg, bool on) { return Set(flg, SensLockStopCdnFlg.Vbrt, on); }
        public static byte SetWhlStill(byte flg, bool on) { return Set(flg, SensLockStopCdnFlg.Whl, on); }
        public static byte SetAutoLock(byte flg, bool on) { return Set(flg, SensLockStopCdnFlg.AutoLock, on); }

        static byte Set(byte flg, SensLockStopCdnFlg bit, bool on)
        {
            // The enum value is a bit position: for 2, on ORs in 0x04 and off masks with 0xFB,
            // keeping the other bits.
            return on ? (byte)(flg | (1 << (int)bit)) : (byte)(flg & ~(1 << (int)bit));
        }
    }
}
