using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.dnmc
{
    /// <summary>
    /// WorkState is a DevSaBwWorkState.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwDnmc
    {
        public byte WorkState;
    }
}
