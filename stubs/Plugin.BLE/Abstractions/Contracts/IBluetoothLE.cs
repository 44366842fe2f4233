// Stand-in for Plugin.BLE's IBluetoothLE.
namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        IAdapter Adapter { get; }
    }
}
