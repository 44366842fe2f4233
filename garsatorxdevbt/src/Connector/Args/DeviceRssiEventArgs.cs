/*
 * Carries one RSSI reading for a BLE device: the value, its timestamp in milliseconds and the
 * communication step; these three match the arguments of the XRssiItem constructor.
 */
using ns.tellania.cmn;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Args
{
    public class DeviceRssiEventArgs
    {
        public IDevice Device;
        public int Rssi;
        public long UpdateRssiTms;  // update rssi timestamp in ms
        public XRssiItemGotStep GotStep;

        public DeviceRssiEventArgs()
        {
        }

        public DeviceRssiEventArgs(IDevice dev, int rssi, long updateRssiTms, 
            XRssiItemGotStep gotStep)
        {
            Device = dev;
            Rssi = rssi;
            UpdateRssiTms = updateRssiTms;
            GotStep = gotStep;
        }
    }
}
