/*
 * Starts a BLE scan on the shared Plugin.BLE adapter, optionally filtered to one advertised
 * service id, as an asynchronous operation.
 */
using System;
using System.Threading.Tasks;
using ns.lib.common;
using Plugin.BLE.Abstractions.Contracts;

namespace garsator.xdev.bt.Connector.Operation
{
    public class StartScanOperation : AsyncTaskOperation<bool>
    {
        protected string AdvServiceId;
        protected ScanMode ScanMode;
        protected int scanTimes;
        /// <summary>
        /// Stored for callers; the scan itself does not use it.
        /// </summary>
        public int ScanTimes { get { return scanTimes; } }

        public StartScanOperation(IMyLog logger, string advSvcId, 
            int seq, int scanTms, int tmoMs, ScanMode scanMode, EventHandler completeHandler) :
            base(logger, seq, tmoMs, completeHandler)
        {
            AdvServiceId = advSvcId;
            ScanMode = scanMode;
            scanTimes = scanTms;
            result = false;
        }

        /// <summary>
        /// An empty AdvServiceId scans without a service filter; a malformed one makes Guid.Parse
        /// throw, which the base class logs, leaving ExecuteSuccess false.
        /// </summary>
        protected override async Task<bool> ExcuteFunc()
        {
            // filter device by service id
            Guid[] serviceUuids = 
                (string.IsNullOrEmpty(AdvServiceId) ? 
                null :
                new Guid[]{Guid.Parse(AdvServiceId)});

            // set scan parameters
            Plugin.BLE.CrossBluetoothLE.Current.Adapter.ScanTimeout = TimeoutMs;
            // These settings live on the process-wide adapter, so they also apply to any later
            // scan; the scan timeout equals the token's timeout.
            Plugin.BLE.CrossBluetoothLE.Current.Adapter.ScanMode = ScanMode;

            await Plugin.BLE.CrossBluetoothLE.Current.Adapter.StartScanningForDevicesAsync(
                serviceUuids, null, true, TokenSrc.Token);

            result = true;

            return true;
        }
    } 
}
