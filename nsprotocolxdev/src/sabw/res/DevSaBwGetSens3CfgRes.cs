/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSaBwSens3Cfg inline with no
 * padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetSens3CfgRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public sens3.DevSaBwSens3Cfg Cfg;
    }
}
