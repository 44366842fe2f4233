/*
 * BLE connection stages numbered 0 to 10 in the order listed, from Stop through Work (9) to
 * NetworkError (10).
 */
namespace garsator.app.elsalin.Data.Dev
{
    public enum XDevBleNetworkState
    {
        Stop = 0,
        Starting = 1,
        Searching = 2,
        Connecting = 3,
        GettingService = 4,
        GettingChars = 5,
        OpenningIndicate = 6,
        BleConnectorReady = 7,
        Logining = 8,
        Work = 9,
        NetworkError = 10
    }
}
