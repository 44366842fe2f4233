using System.Runtime.InteropServices;

namespace ns.protocol.xdev.common
{
    /// <summary>
    /// Location carried by DevGetLocRes; nothing reads its fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevLocation
    {
    }
}
