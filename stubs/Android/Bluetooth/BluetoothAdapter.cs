// Stand-in for Mono.Android's Android.Bluetooth.BluetoothAdapter: the radio (the BLE stand-in's
// radio is always on).
namespace Android.Bluetooth
{
    public class BluetoothAdapter
    {
        public bool IsEnabled => true;
    }
}
