/*
 * Tests or changes the En bit of DevSaBwMKeyCfg.Flg; SetEn leaves every other bit as it was and
 * returns the new byte.
 */
namespace ns.protocol.xdev.sabw.mkey
{
    public static class DevSaBwMKeyFlg
    {
        public static bool GetEn(byte flg)
        {
            return (flg & (1 << (int)DevSaBwMKeyCfgFlgDef.En)) != 0;
        }

        public static byte SetEn(byte flg, bool en)
        {
            return en ? (byte)(flg | (1 << (int)DevSaBwMKeyCfgFlgDef.En))
                : (byte)(flg & ~(1 << (int)DevSaBwMKeyCfgFlgDef.En));
        }
    }
}
