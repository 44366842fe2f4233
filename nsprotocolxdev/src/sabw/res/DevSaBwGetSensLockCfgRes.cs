/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSaBwSensLockCfg inline with no
 * padding.
 */
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwGetSensLockCfgRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public sens.DevSaBwSensLockCfg Cfg;
    }
}
