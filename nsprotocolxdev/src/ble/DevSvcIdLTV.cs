using System.Runtime.InteropServices;

namespace ns.protocol.xdev.ble
{
    /// <summary>
    /// A 16-bit service id AD structure (length, type, id): 4 bytes, filling a 31-byte advert
    /// after a DevIBeacon.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSvcIdLTV
    {
        public byte Len;
        public byte Type;
        public ushort SvcId;
    }
}
