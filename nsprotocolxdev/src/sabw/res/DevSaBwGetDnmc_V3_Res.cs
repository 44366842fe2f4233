/*
 * A packed response: DevHead, byte Seq, signed Rslt, then the DnmcV3 payload inline with no
 * padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetDnmc_V3_Res
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public dnmc.DevSaBwDnmc_V3 DnmcV3;
    }
}
