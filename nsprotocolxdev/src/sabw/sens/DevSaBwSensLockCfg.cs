using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.sens
{
    /// <summary>
    /// 9 bytes. Flg holds SensLockStopCdnFlg bits; the periods are in 100 ms units.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSensLockCfg
    {
        public byte Flg;
        public byte VbrtSensLvl;
        public byte VbrtSamPeroid100Ms;
        public byte WhlMvLvl;
        public byte ChkStopTmoSec;
        public byte DisAlmInt100Ms;
        public byte Rsv0;
        public byte Rsv1;
        public byte Rsv2;
    }
}
