// Stand-in for Plugin.BLE's CrossBluetoothLE: the one radio of the phone, here the simulated
// devices read from the JSON file named by ELSALIN_BLE_DEVICES.
using System;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Sim;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        private static readonly object _lock = new object();
        private static IBluetoothLE current;

        // Settable so tests can install their own radio.
        public static IBluetoothLE Current
        {
            get
            {
                lock (_lock)
                {
                    if (current == null)
                    {
                        current = new SimBluetoothLE(SimDeviceFile.Load(
                            Environment.GetEnvironmentVariable("ELSALIN_BLE_DEVICES")));
                    }
                    return current;
                }
            }
            set
            {
                lock (_lock)
                {
                    current = value;
                }
            }
        }
    }
}
