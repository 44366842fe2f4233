using ns.lib.common;
using ns.tellania.cmn;
using ns.tellania.cmn.error;

using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector
{
    /// <summary>
    /// Tuning values for one connector; every *Ms field is in milliseconds and every *IntMs field
    /// is a minimum gap between calls.
    /// </summary>
    public class XDevBleConnectorParam
    {
        // scan adv service id
        public string AdvServiceId = @"0000FFA0-0000-1000-8000-00805F9B34FB";

        // below parameters guess to begin a scan operation
        public ScanMode ScanMode = ScanMode.LowPower;
        public int      ScanWindowMs = 10*1000;
        public int      ScanIntervalMs = 1500;
        /// <summary>
        /// Advertisements weaker than this, in dBm, count as not discovered; a larger negative
        /// number lets farther devices through.
        /// </summary>
        public int      DiscoveredRssi = -85;
        /// <summary>
        /// When true the scan is filtered by AdvServiceId, so devices that do not advertise that
        /// service are never reported.
        /// </summary>
        public bool     ScanWithServiceId = true;

        // below parameters for connect operation
        public int ConnectApiInvokeIntMs = 1000;
        public int ConnectTimeoutMs = 3000;
        public int ConnectStepTimeoutMs = 5000;

        // below parameters for get services
        public int GetServicesApiInvokeIntMs = 200;
        public int GetServicesApiTimeoutMs = 2 * 1000;

        // below parameters for get char
        public int GetCharApiInvokeIntMs = 200;
        public int GetCharApiTimeoutMs = 2 * 1000;

        // below parameters for open indicate
        public int OpenIndicateInvokeIntMs = 200;
        public int OpenIndicateApiTimeoutMs = 2 * 1000;

        // below parameters for read&write characteristic
        public bool UpdateRssiFirst = true;
        /// <summary>
        /// Outgoing data is cut into chunks of this many bytes, so a 40 byte message goes out as
        /// 16, 16 and 8.
        /// </summary>
        public int SendPackSize = 16;
        public int WriteApiTimeoutMs = 2 * 1000;
        public int ReadApiTimeoutMs = 2 * 1000;

        // below paremeters for updating RSSI
        public int UpdateRssiApiTimeoutMs = 2 * 1000;
        public int UpdateRssiIntMs = 3 * 1000;

        // below parameters for working state(working->datatransfer step, then hearbeat->others)
        public int WorkApiInvokeIntMs = 200;          // comm API must >=xms interval(do not care about comm complete)

        // below parameters for heartbeart
        public int HeartbeatIntMs = 3 * 1000;

        // GUID of characteristic for data transfer
        public string TransServiceId = @"0000FFA0-0000-1000-8000-00805F9B34FB";
        public string TransSendCharId = @"0000FFA1-0000-1000-8000-00805F9B34FB";
        public string TransRecCharId = @"0000FFA2-0000-1000-8000-00805F9B34FB";
        public string TransIndicateReadCharId = @"0000FFA3-0000-1000-8000-00805F9B34FB";
        public string TransIndicateDataCharId = @"0000FFA4-0000-1000-8000-00805F9B34FB";

        // ble device restart if connecte error occurs
        public bool ErrorRestart = true;
        public int ErrorRestartWaitMs = 100;
    }
}
