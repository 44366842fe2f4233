using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.res
{
    /// <summary>
    /// The plain reply: the request's Seq and a DevSaBwProtoErr result (negative is failure).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevU8SeqS8RsltRes
    {
        public DevHead MsgHead;
        public byte Seq;
        public sbyte Rslt;
    }
}
