// Stand-in for Plugin.BLE's DeviceErrorEventArgs.
namespace Plugin.BLE.Abstractions.EventArgs
{
    public class DeviceErrorEventArgs : DeviceEventArgs
    {
        public string ErrorMessage { get; set; }
    }
}
