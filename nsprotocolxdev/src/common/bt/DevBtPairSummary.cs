using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common.bt
{
    /// <summary>
    /// SelfPaired above 0 means the asking phone is paired.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevBtPairSummary
    {
        public byte Capacity;
        public byte PairedTotal;
        public byte SelfPaired;
    }
}
