/*
 * Packed GetDnmc response layout: header, sequence number, signed Rslt byte, then a DevSaBwDnmc.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetDnmcRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public dnmc.DevSaBwDnmc Dnmc;
    }
}
