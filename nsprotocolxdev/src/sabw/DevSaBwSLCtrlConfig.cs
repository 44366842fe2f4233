/*
 * A packed four-byte config: a ushort OpenMs followed by two reserved bytes.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw
{
    [StructLayout(LayoutKind.Sequential,Pack =1)]
    public struct DevSaBwSLCtrlConfig
    {
        public ushort OpenMs;
        public byte Rsv0;
        public byte Rsv1;
    }
}
