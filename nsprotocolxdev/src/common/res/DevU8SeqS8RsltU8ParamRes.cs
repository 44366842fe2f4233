using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.res
{
    /// <summary>
    /// Reply to a one-parameter set: Param echoes the value the device now holds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevU8SeqS8RsltU8ParamRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
        public byte Param;
    }
}
