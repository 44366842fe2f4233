using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.dnmc
{
    /// <summary>
    /// The *AdVa fields are raw ADC counts; InputVolIn10Mv is in 10 mV (1234 is 12.34 V).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwDnmc_V3
    {
        public byte WorkState;
        public ushort InputVolRtAdVa;
        public ushort InputBatEQEstAdVa;
        public ushort AccVolRtAdVa;
        public ushort InputVolIn10Mv;
    }
}
