// Stand-in for Mono.Android's Android.Bluetooth.BluetoothManager: gives the phone's adapter.
namespace Android.Bluetooth
{
    public class BluetoothManager
    {
        internal static readonly BluetoothManager Instance = new BluetoothManager();

        public BluetoothAdapter Adapter { get; } = new BluetoothAdapter();
    }
}
