using ns.protocol.xdev.sabw.osk;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    /// <summary>
    /// Cfg embeds the 6-byte DevSaBwOSKCfg after Rslt.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSGOSKCfgRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public DevSaBwOSKCfg Cfg;
    }
}
