/*
 * A packed response: Head, byte Seq, signed Rslt, then a four-byte DevSaBwSLCtrlConfig inline.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetSLCtrlCfgRes
    {
        public DevHead Head;
        public byte Seq;
        public sbyte Rslt;
        public DevSaBwSLCtrlConfig Cfg;
    }
}
