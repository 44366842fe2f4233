// Stand-in for the phone's Bluetooth radio (Plugin.BLE's IBluetoothLE), with simulated devices.
using System.Collections.Generic;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Sim
{
    public class SimBluetoothLE : IBluetoothLE
    {
        protected SimAdapter adapter;
        public IAdapter Adapter { get { return adapter; } }
        public SimAdapter SimAdapter { get { return adapter; } }

        public SimBluetoothLE(IList<SimDeviceInfo> devices)
        {
            adapter = new SimAdapter();
            foreach (var info in devices)
            {
                adapter.AddDevice(new SimDevice(info));
            }
        }
    }
}
