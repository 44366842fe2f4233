using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.whlmv
{
    /// <summary>
    /// The wheel-move sensitivity level.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwWhlMvInfo
    {
        public byte Lvl;
    }
}
