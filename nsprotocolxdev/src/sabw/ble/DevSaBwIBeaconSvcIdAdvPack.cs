/*
 * Packs a DevIBeacon immediately followed by a DevSvcIdLTV, with no padding between them.
 */
using ns.protocol.xdev.ble;
using System.Runtime.InteropServices;

namespace ns.protocol.xdev.sabw.ble
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DevSaBwIBeaconSvcIdAdvPack
    {
        public DevIBeacon Beacon;
        public DevSvcIdLTV SvcId;
    }
}
