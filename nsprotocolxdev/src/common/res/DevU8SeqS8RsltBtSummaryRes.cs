/*
 * A packed response of DevHead, unsigned byte Seq and signed byte Rslt, followed inline by a
 * DevBtPairSummary from the bt namespace.
 */
using ns.protocol.xdev.common.bt;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.res
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevU8SeqS8RsltBtSummaryRes
    {
        public DevHead Head;
        public byte Seq;
        public sbyte Rslt;
        public DevBtPairSummary Summary;
    }
}
