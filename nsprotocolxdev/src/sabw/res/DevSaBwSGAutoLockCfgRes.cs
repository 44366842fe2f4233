/*
 * A packed response: DevHead, byte Seq, signed Rslt, then a DevSaBwAutoLockCfg from the AutoLock
 * namespace, inline with no padding.
 */
using ns.protocol.xdev.sabw.AutoLock;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSGAutoLockCfgRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public DevSaBwAutoLockCfg Cfg;
    }
}
