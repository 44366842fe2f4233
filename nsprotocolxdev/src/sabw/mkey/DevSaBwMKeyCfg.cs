using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.mkey
{
    /// <summary>
    /// Flg holds DevSaBwMKeyCfgFlgDef bits; MKOffToState is 1 (lock mode) or 2 (unlock mode).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwMKeyCfg
    {
        public byte Flg;
        public byte MKOffToState;
        public byte Rsv0;
        public byte Rsv1;

        /// <summary>
        /// Disabled, lock mode, reserved bytes zero.
        /// </summary>
        public static DevSaBwMKeyCfg GetDefault()
        {
            DevSaBwMKeyCfg cfg;
            cfg.Flg = 0;
            cfg.MKOffToState = 1;
            cfg.Rsv0 = 0;
            cfg.Rsv1 = 0;
            return cfg;
        }
    }
}
