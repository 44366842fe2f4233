using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.vbrt
{
    /// <summary>
    /// The vibration sensitivity level and its allowed range.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwVbrtInfo
    {
        public byte Lvl;
        public byte MinLvl;
        public byte MaxLvl;
    }
}
