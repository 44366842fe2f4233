/*
 * A packed response: DevHead, byte Seq, signed Rslt, then the DnmcV2 payload inline with no
 * padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetDnmc_V2_Res
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public dnmc.DevSaBwDnmc_V2 DnmcV2;
    }
}
