using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.osk
{    
    /// <summary>
    /// 42 bytes: 4+1+1+4+32; Code must hold exactly 32 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwOSKCfg
    {
        public DevSaBwAppLrnOskCfg AppCfg;
        public byte Def;
        public DevSaBwOSKState State;
        public byte Duty;
        public byte Cnt;
        public byte Rsv0;
        public byte Rsv1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Code;        
    }
}
