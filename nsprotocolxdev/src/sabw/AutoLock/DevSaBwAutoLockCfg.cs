using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.AutoLock
{
    /// <summary>
    /// Flg holds DevSaBwAutoLockCfgFlgDef bits; Sec is the auto-lock delay.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwAutoLockCfg
    {
        public byte Flg;
        public ushort Sec;
        public byte Rsv0;
        public byte Rsv1;
    }
}
