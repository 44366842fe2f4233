using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.sif
{
    /// <summary>
    /// SifProto is a DevSifProtoDef; the over-speed volume comes with its allowed range.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwSifInfo
    {
        public byte SifProto;
        public byte OverSpdVol;
        public byte OverSpdMinVol;
        public byte OverSpdMaxVol;
    }
}
